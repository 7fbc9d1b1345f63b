-- The kiosk's local database, test.db (made from this file with: sqlite3 test.db < schema.sql).
-- settings: actualizarApiUrl inserts a row on every save; checarApiToken reads the newest.
CREATE TABLE settings (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    api_token TEXT,
    url TEXT
);

-- employees: the columns in the order of the insert in actualizarBDDLocal, which cargarBaseDatos
-- reads by index.
CREATE TABLE employees (
    id INTEGER PRIMARY KEY,
    reference INTEGER,
    idno TEXT,
    leaveprivilege INTEGER,
    cd_created_at DATETIME,
    cd_updated_at DATETIME,
    firstname TEXT,
    middlename TEXT,
    lastname TEXT,
    gender TEXT,
    fingerprint TEXT,
    employmentstatus TEXT,
    employmenttype TEXT,
    p_created_at DATETIME,
    p_updated_at DATETIME
);
