/*
 * Runs a time-clock window that records clock-in and clock-out events against a remote attendance
 * API, identifying employees by an ID typed into clockTxtID or by a fingerprint from a DPUruNet
 * reader. At startup the newest API token and URL are read from a local SQLite settings table and
 * tested. Once they work, a half-second timer drives the clock display and result banner, and a
 * one-minute timer pulls settings and the staff list and mirrors that list into the local
 * employees table. Fingerprint matching reads stored FID XML from that table, and the same capture
 * callback enrolls a print instead while a fingerprint window is open. Attendance replies are
 * stored in respuesta and shown by the next clock tick, not by the request itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DPUruNet;
using System.Data.SQLite;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Windows.Threading;
using System.Globalization;

namespace attendance
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Half-second UI timer: it redraws the clock and counts how long the attendance banner
        /// stays up.
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// One-minute sync timer that reloads server settings and the employee list.
        /// </summary>
        DispatcherTimer timerBDD = new DispatcherTimer();
        /// <summary>
        /// True for clock-in mode and false for clock-out mode. It picks "timein" or "timeout" for
        /// both the typed-ID and fingerprint paths.
        /// </summary>
        public bool entrada;
        /// <summary>
        /// Set by registrarEntradaSalida once a reply is stored. It tells the clock tick to show
        /// the banner and start counting.
        /// </summary>
        private bool mensajeAbierto = false;
        /// <summary>
        /// Counts clock ticks while the banner is up. The banner is hidden when it reaches 5, which
        /// is about two to three seconds at 500 ms a tick.
        /// </summary>
        private int contador = 0;
        /// <summary>
        /// Non-null only while the enrollment window is open. OnCaptured uses this to choose
        /// between enrolling the captured print and identifying it.
        /// </summary>
        fingerprint fingerprint = null;
        /// <summary>
        /// Settings dialog for the API token and URL. reinicializar closes it, so it has to be
        /// assigned before reinicializar runs.
        /// </summary>
        Settings settings = null;
        /// <summary>
        /// Guards against showing the same reply twice while the banner is open, including ticks
        /// that run inside a modal box opened by ShowMensaje.
        /// </summary>
        private bool mensajeMostrado = false;
        /// <summary>
        /// Only tag SendMessage understands.
        /// </summary>
        private enum Action
        {
            SendMessage,
        }

        /// <summary>
        /// Token and base URL from the newest row of the settings table. checarApiToken loads them,
        /// and every API request builds on them.
        /// </summary>
        private string api_token = "";
        private string url = "";
        /// <summary>
        /// Server-supplied labels, messages and clock offsets. Until the first settings refresh it
        /// holds a default instance, so startup dialogs use its default texts.
        /// </summary>
        public ResultSettingsAPI configuracion = new ResultSettingsAPI();

        private delegate void SendMessageCallback(Action action, string payload);

        /// <summary>
        /// Readers found by inicializarLector. Only the first one is opened.
        /// </summary>
        ReaderCollection listaLectores;
        Reader lectorSeleccionado;
        private int count;
        /// <summary>
        /// Per-row template built from stored FID XML during identification. It is compared against
        /// secondFinger, which holds the template from the live capture.
        /// </summary>
        Fmd firstFinger = null;
        Fmd secondFinger = null;
        /// <summary>
        /// Top of the comparison score scale.
        /// </summary>
        const int PROBABILITY_ONE = int.MaxValue;
        /// <summary>
        /// Set when some employee's stored print matches the capture, so OnCaptured can report a
        /// miss after the loop.
        /// </summary>
        private bool encontrado;
        /// <summary>
        /// In-memory copy of the local employees table. checkCambiosBDDLocal diffs it against the
        /// server list.
        /// </summary>
        IList<Employee> listaEmpleadosLocal = null;
        /// <summary>
        /// Last employee list received from the API, read by checkCambiosBDDLocal.
        /// </summary>
        Employees listaEmpleadosAPI = null;
        /// <summary>
        /// Last attendance reply. The clock tick passes it to ShowMensaje instead of the request
        /// displaying it directly.
        /// </summary>
        private attendanceResponse respuesta;
        
        /// <summary>
        /// Server-side switches copied from configuracion on each settings refresh. api_connected
        /// gates syncing and all clocking, api gates the employee download, and api_rfid and
        /// api_fingerprint gate the typed-ID and fingerprint paths.
        /// </summary>
        private bool api_connected = false;
        private bool api = false;
        private bool api_rfid = false;
        private bool api_fingerprint = false;

        /// <summary>
        /// Startup needs a working token and URL. On failure the user can either open the settings
        /// dialog prefilled with the stored pair or close the app. Timers and the reader start only
        /// after a successful check.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            entrada = true;
            // Focus goes to the ID box so that Enter from a keyboard or scanner lands in
            // clockTxtID_KeyDownHandler.
            clockTxtID.Focus();
            if (!checarApiToken())
            {
                if (MessageBox.Show(configuracion.messageDescription_NoConnection,configuracion.messageTitle_NoConnection,MessageBoxButton.OKCancel,MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    settings = new Settings(this);
                    getSettingsApiUrl();
                    // The dialog is modal, so the constructor waits here until the user finishes
                    // with it.
                    settings.ShowDialog();
                }
                else
                {
                    MessageBox.Show(configuracion.messageDescription_ClosingApp, configuracion.messageTitle_ClosingApp, MessageBoxButton.OK, MessageBoxImage.Error);
                    Close();
                }
            }
            else
            {
                inicializar();
            }
        }

        /// <summary>
        /// Starts the clock timer and the sync timer, runs one sync at once so labels and offsets
        /// are filled before the first minute passes, then opens the fingerprint reader.
        /// </summary>
        public void inicializar()
        {
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            dispatcherTimer.Start();

            timerBDD.Tick += timerBDD_Tick;
            timerBDD.Interval = new TimeSpan(0, 1, 0);
            timerBDD.Start();

            // The direct call fills configuracion before the first clock tick would otherwise show
            // default names and zero offsets.
            timerBDD_Tick(this, EventArgs.Empty);
            inicializarLector();
        }

        /// <summary>
        /// Same check as the constructor, used while the settings dialog is already open. On
        /// success it starts everything and closes that dialog. On failure with OK it only
        /// refreshes the dialog's fields with the pair just read, leaving the dialog open for
        /// another try.
        /// </summary>
        public void reinicializar()
        {
            if (!checarApiToken())
            {
                if (MessageBox.Show(configuracion.messageDescription_NoConnection, configuracion.messageTitle_NoConnection, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    getSettingsApiUrl();
                }
                else
                {
                    MessageBox.Show(configuracion.messageDescription_ClosingApp, configuracion.messageTitle_ClosingApp, MessageBoxButton.OK, MessageBoxImage.Error);
                    Close();
                }
            }
            else
            {
                inicializar();
                settings.Close();
            }
        }

        /// <summary>
        /// Rebuilds the day, time and date texts on every tick using the server offsets, then runs
        /// the banner countdown.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // DayOfWeek indexes the names with Sunday as 0, and the first letter is upper-cased.
            // Server names are used when the list has entries; otherwise the built-in defaults are
            // used. diferenciaDias.Days shifts the date by whole days only, so a 34-hour offset
            // moves it by 1 day.
            clockNombreDiaHoy.Text = configuracion.daysName.Count > 0 ? configuracion.daysName[(int)DateTime.Now.AddDays(configuracion.diferenciaDias.Days).DayOfWeek][0].ToString().ToUpper()+configuracion.daysName[(int)DateTime.Now.AddDays(configuracion.diferenciaDias.Days).DayOfWeek].Substring(1) : configuracion.defaultDaysName[(int)DateTime.Now.AddDays(configuracion.diferenciaDias.Days).DayOfWeek][0].ToString().ToUpper()+configuracion.defaultDaysName[(int)DateTime.Now.AddDays(configuracion.diferenciaDias.Days).DayOfWeek].Substring(1);
            // Formatting to "hh:mm:ss tt" and parsing it back drops the fractional seconds before
            // adding the server time offset, so the shown time matches how diferencia was
            // measured.
            clockHoraHoy.Text = Convert.ToDateTime(DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture)).Add(configuracion.diferencia).ToString("hh:mm:ss tt", CultureInfo.InvariantCulture);
            // Month - 1 turns January = 1 into index 0 of the month name list. The text reads like
            // "name day, year".
            clockMesDiaAnio.Text = configuracion.monthsName.Count > 0 ? configuracion.monthsName[DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Month-1] + " " + DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Day.ToString() + ", " + DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Year.ToString() : configuracion.defaultMonthsName[DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Month-1] + " " + DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Day.ToString()+", "+DateTime.Now.AddDays(configuracion.diferenciaDias.Days).Year.ToString();
            

            // The first tick after a reply calls ShowMensaje once. Later ticks only count, and the
            // tick where contador equals 5 hides both panels and clears the flags.
            if (mensajeAbierto)
            {
                if(contador == 5)
                {
                    clockErrorMsg.Visibility = Visibility.Hidden;
                    clockSuccessMsg.Visibility = Visibility.Hidden;

                    contador = 0;
                    mensajeAbierto = false;
                    mensajeMostrado = false;
                }
                else
                {
                    if (!mensajeMostrado)
                    {
                        // The flag is set before ShowMensaje because that method can open modal
                        // boxes, whose nested message loop keeps firing this timer.
                        mensajeMostrado = true;
                        ShowMensaje(respuesta);
                    }
                }
                contador++;
            }
        }

        /// <summary>
        /// Settings are refreshed before the employee sync because refreshTimerBDD reads the api
        /// flags that refreshSettingsBDD sets.
        /// </summary>
        private void timerBDD_Tick(object sender, EventArgs e)
        {
            // A server that is down or answers with an error is shown on the label, and the next
            // tick tries again.
            try
            {
                refreshSettingsBDD();
                refreshTimerBDD();
            }
            catch (WebException)
            {
                clockLabelActualizado.Text = configuracion.messageTitle_NoServerConnection;
            }
        }


        /// <summary>
        /// When api is on, it reloads the local table, downloads the employee list and hands both
        /// to the diff. When api is off, it only sets the status label, which tells a lost server
        /// apart from an app turned off on the server.
        /// </summary>
        public void refreshTimerBDD()
        {

            if (api)
            {
                // The local list is reloaded first so the diff compares against what the table
                // holds right now.
                cargarBaseDatos();
                string url2 = url + "/api/getEmployees";

                getEmployees request = new getEmployees();
                request.api_token = api_token;
                var payload2 = JsonConvert.SerializeObject(request);

                var request2 = WebRequest.Create(url2);
                request2.Method = "POST";
                request2.ContentType = "application/json";

                using (var streamWriter = new StreamWriter(request2.GetRequestStream()))
                {
                    streamWriter.Write(payload2);
                }

                HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();

                string result2 = null;
                using (response2)
                {
                    result2 = new StreamReader(response2.GetResponseStream()).ReadToEnd();
                }
                // Replaces the previous server list before the diff reads it.
                this.listaEmpleadosAPI = JsonConvert.DeserializeObject<Employees>(result2);
                checkCambiosBDDLocal();
            }
            else
            {
                if (api_connected)
                {
                    clockLabelActualizado.Text = configuracion.messageTitle_NoServerConnection;
                }
                else
                {
                    clockLabelActualizado.Text = configuracion.label_PCAppDisabled;
                }
            }
        }

        /// <summary>
        /// Posts the token to /api/getSettings and keeps the first settings entry. A reply without
        /// settings resets configuracion to defaults. The feature flags are then copied into
        /// fields, and labels and clock offsets are recomputed.
        /// </summary>
        public void refreshSettingsBDD()
        {
            // This local url shadows the field of the same name. The field supplies the base.
            string url = this.url + "/api/getSettings";

            getEmployees request = new getEmployees();
            request.api_token = api_token;
            var payload = JsonConvert.SerializeObject(request);

            var request2 = WebRequest.Create(url);
            request2.Method = "POST";
            request2.ContentType = "application/json";

            using (var streamWriter = new StreamWriter(request2.GetRequestStream()))
            {
                streamWriter.Write(payload);
            }

            HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();

            string result2 = null;
            using (response2)
            {
                result2 = new StreamReader(response2.GetResponseStream()).ReadToEnd();
            }
            SettingsAPI respuestaSettings = JsonConvert.DeserializeObject<SettingsAPI>(result2);
            if(respuestaSettings.result.settings != null)
            {
                configuracion = respuestaSettings.result.settings[0];
            }
            else
            {
                configuracion = new ResultSettingsAPI();
            }
            // These four fields are what the other handlers check. They change only here.
            api_connected = configuracion.api_connected;
            api = configuracion.api;
            api_rfid = configuracion.api_rfid;
            api_fingerprint = configuracion.api_fingerprint; 

            actualizarIdiomaControles();
        }

        /// <summary>
        /// Applies the server labels to buttons and the window title, and measures the two clock
        /// offsets. diferencia is server time minus local time of day. For example, a server time
        /// of 10:05:00 AM against a local 10:00:00 AM gives +5 minutes. diferenciaDias is the
        /// server date minus the local time now.
        /// </summary>
        public void actualizarIdiomaControles()
        {
            clockBtnEntrada.Content = configuracion.label_Entrada;
            // Round-tripping through the time text gives today's date with whole seconds, so
            // serverTime, which is parsed the same way onto today, lines up with it.
            var date1 = Convert.ToDateTime(DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture));
            var date2 = Convert.ToDateTime(configuracion.serverTime);

            configuracion.diferencia = date2.Subtract(date1);
            var date3 = DateTime.Now;
            var date4 = Convert.ToDateTime(configuracion.date);
            configuracion.diferenciaDias = date4.Subtract(date3);

            clockBtnSalida.Content = configuracion.label_Salida;
            ConfigurarBtn.Content = configuracion.label_ConfigureConnection;
            Title = configuracion.label_MainWindowPCApp;
        }

        /// <summary>
        /// Switches to clock-out mode. The active button turns green and the other turns blue.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            entrada = false;
            clockBtnSalida.Background = new SolidColorBrush(Color.FromRgb(0x21, 0x88, 0x38));
            clockBtnSalida.Foreground = Brushes.White;
            clockBtnSalida.BorderBrush = new SolidColorBrush(Color.FromRgb(0x21, 0x88, 0x38));

            clockBtnEntrada.Background = new SolidColorBrush(Color.FromRgb(0x00, 0x7b, 0xff));
            clockBtnEntrada.Foreground = Brushes.White;
            clockBtnEntrada.BorderBrush = new SolidColorBrush(Color.FromRgb(0x00, 0x7b, 0xff));
            // Focus returns to the ID box so the next scan or typed ID goes to the key handler.
            clockTxtID.Focus();
        }

        /// <summary>
        /// Switches back to clock-in mode with the colours swapped.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            entrada = true;
            clockBtnSalida.Background = new SolidColorBrush(Color.FromRgb(0x00, 0x7b, 0xff));
            clockBtnSalida.Foreground = Brushes.White;
            clockBtnSalida.BorderBrush = new SolidColorBrush(Color.FromRgb(0x00, 0x7b, 0xff));
            
            clockBtnEntrada.Background = new SolidColorBrush(Color.FromRgb(0x21, 0x88, 0x38));
            clockBtnEntrada.Foreground = Brushes.White;
            clockBtnEntrada.BorderBrush = new SolidColorBrush(Color.FromRgb(0x21, 0x88, 0x38));
            clockTxtID.Focus();
        }

        /// <summary>
        /// Opens the database and runs the query, but leaves listaEmpleadosLocal as a new empty
        /// list without reading any rows. cargarBaseDatos fills it again at the start of each sync.
        /// </summary>
        public void cargarTablaEmpleados()
        {
            string query = "SELECT * FROM employees";
            using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;Compress=True;"))
            {
                bd.Open();
                using (SQLiteCommand command = new SQLiteCommand(query, bd))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        listaEmpleadosLocal = new List<Employee>();
                    }
                }
                bd.Close();
            }
        }

        /// <summary>
        /// Tests the stored credentials end to end. It reads the newest token and URL into the
        /// fields and posts them to /api/getEmployees. It returns true only if a reply arrives and
        /// parses as an employee list. Any exception, from SQLite, the network or JSON, gives
        /// false.
        /// </summary>
        public bool checarApiToken()
        {
            bool result = false;

                // Sorting by id descending and stopping after the first row means the most
                // recently saved pair wins.
                string query = "SELECT api_token,url from settings order by id desc";
                try
                {
                    using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;Compress=True;"))
                    {
                        bd.Open();
                        using (SQLiteCommand command = new SQLiteCommand(query, bd))
                        {
                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // The fields are set even when the later request fails, so the
                                    // settings dialog can show what was tried.
                                    api_token = Convert.ToString(reader[0]);
                                    url = Convert.ToString(reader[1]);
                                    break;
                                }
                            }
                        }
                        bd.Close();
                    }

                    // With no settings row, url stays empty and this becomes a relative address
                    // that WebRequest.Create rejects, which ends up in the catch as false.
                    string url2 = url + "/api/getEmployees";

                    getEmployees request = new getEmployees();
                    request.api_token = api_token;
                    var payload2 = JsonConvert.SerializeObject(request);

                    var request2 = WebRequest.Create(url2);
                    request2.Method = "POST";
                    request2.ContentType = "application/json";

                    using (var streamWriter = new StreamWriter(request2.GetRequestStream()))
                    {
                        streamWriter.Write(payload2);
                    }

                    HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();

                    string result2 = null;
                    using (response2)
                    {
                        result2 = new StreamReader(response2.GetResponseStream()).ReadToEnd();
                    }
                    // A reply that is not a staff list in JSON throws, and the pair counts as failed.
                    JsonConvert.DeserializeObject<Employees>(result2);
                    // The parsed list is discarded because this call only checks that the
                    // credentials work.
                    result = true;

                }
                catch(Exception)
                {
                    result = false;
                }
                
            return result;
        }

        /// <summary>
        /// Prefills the settings dialog with the current token and URL. settings must already
        /// exist.
        /// </summary>
        public void getSettingsApiUrl()
        {
                settings.clockTxtSettingsToken.Text = api_token;
                settings.clockTxtSettingsUrl.Text = url;
        }

        /// <summary>
        /// Loads every local employee row into a new listaEmpleadosLocal, reading columns by
        /// position. The positions follow the column order used by the insert in
        /// actualizarBDDLocal: 10 holds the fingerprint FID XML and 2 the idno sent to the API.
        /// </summary>
        public void cargarBaseDatos()
        {
            string query = "SELECT * FROM employees";
            using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;Compress=True;"))
            {
                bd.Open();
                using (SQLiteCommand command = new SQLiteCommand(query, bd))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        listaEmpleadosLocal = new List<Employee>();
                        while (reader.Read())
                        {
                            Employee data = new Employee();
                            data.id = Convert.ToInt32(reader[0]);
                            data.reference = Convert.ToInt32(reader[1]);
                            data.idno = Convert.ToString(reader[2]);
                            data.leaveprivilege = Convert.ToInt32(reader[3]);
                            data.cd_created_at = Convert.ToDateTime(reader[4]);
                            data.cd_updated_at = Convert.ToDateTime(reader[5]);
                            data.firstname = Convert.ToString(reader[6]);
                            data.middlename = Convert.ToString(reader[7]);
                            data.lastname = Convert.ToString(reader[8]);
                            data.gender = Convert.ToString(reader[9]);
                            data.fingerprint = Convert.ToString(reader[10]);
                            data.employmentstatus = Convert.ToString(reader[11]);
                            data.employmenttype = Convert.ToString(reader[12]);
                            data.p_created_at = Convert.ToDateTime(reader[13]);
                            data.p_updated_at = Convert.ToDateTime(reader[14]);

                            listaEmpleadosLocal.Add(data);
                        }
                    }
                }
                bd.Close();
            }
        }

        /// <summary>
        /// Diffs the server list against the local list by id. A record on both sides whose
        /// p_updated_at or cd_updated_at differs goes into both eliminados and nuevos, so it is
        /// deleted and reinserted. A server-only id is added, and a local-only id is deleted. For
        /// example, with server ids {1,2,3}, local ids {2,3,4} and 3 changed, nuevos is [3,1] and
        /// eliminados is [3,4]. An empty local table takes the whole server list.
        /// </summary>
        public void checkCambiosBDDLocal()
        {
            if (api_connected)
            {
                IList<Employee> listaAPI = listaEmpleadosAPI.result.employees;
                List<int> listaAPIPosicion = new List<int>();

                List<int> listaLocalPosicion = new List<int>();
                IList<Employee> eliminados = new List<Employee>();
                IList<Employee> nuevos = new List<Employee>();


                // With nothing stored locally, everything from the server is new and nothing needs
                // deleting.
                if (listaEmpleadosLocal.Count == 0)
                {
                    nuevos = listaEmpleadosAPI.result.employees;
                }
                else
                {

                    for (int i = 0; i < listaAPI.Count; i++)
                    {
                        listaAPIPosicion.Add(listaAPI[i].id);

                    }
                    for (int i = 0; i < listaEmpleadosLocal.Count; i++)
                    {
                        listaLocalPosicion.Add(listaEmpleadosLocal[i].id);
                    }
                    for (int i = 0; i < listaAPI.Count; i++)
                    {
                        for (int j = 0; j < listaEmpleadosLocal.Count; j++)
                        {
                            if (listaAPI[i].id == listaEmpleadosLocal[j].id)
                            {
                                if (listaAPI[i].p_updated_at != listaEmpleadosLocal[j].p_updated_at || listaAPI[i].cd_updated_at != listaEmpleadosLocal[j].cd_updated_at)
                                {
                                    eliminados.Add(listaAPI[i]);
                                    nuevos.Add(listaAPI[i]);
                                }
                            }
                        }
                    }
                    // listaAPIPosicion was filled in the same order as listaAPI, so index i refers
                    // to the same employee in both lists.
                    for (int i = 0; i < listaAPIPosicion.Count; i++)
                    {
                        if (!listaLocalPosicion.Contains(listaAPIPosicion[i]))
                        {
                            nuevos.Add(listaAPI[i]);
                        }
                    }
                    // Likewise, listaLocalPosicion shares its indexes with listaEmpleadosLocal.
                    for (int i = 0; i < listaLocalPosicion.Count; i++)
                    {
                        if (!listaAPIPosicion.Contains(listaLocalPosicion[i]))
                        {
                            eliminados.Add(listaEmpleadosLocal[i]);
                        }
                    }
                }

                actualizarBDDLocal(nuevos, eliminados);
            }
        }

        /// <summary>
        /// Applies the diff with at most one DELETE and one multi-row INSERT. The delete has to run
        /// first, because changed records appear in both lists and would otherwise meet their old
        /// row with the same id.
        /// </summary>
        public void actualizarBDDLocal(IList<Employee> nuevos, IList<Employee> eliminados)
        {
            string query = "insert into employees (id,reference,idno,leaveprivilege,cd_created_at,cd_updated_at,firstname,middlename,lastname,gender,fingerprint,employmentstatus,employmenttype,p_created_at,p_updated_at) values ";
            string query2 = "delete from employees where ";
            if (eliminados.Count > 0)
            {
                for (int i = 0; i < eliminados.Count; i++)
                {
                    query2 += "id=" + eliminados[i].id.ToString() + " or ";
                }
                // Drops the trailing " or " (4 characters). Ids 3 and 4 give "delete from
                // employees where id=3 or id=4".
                query2 = query2.Substring(0, query2.Length - 4);
                ejecutarQuery(query2);
            }

            if (nuevos.Count > 0)
            {
                for (int i = 0; i < nuevos.Count; i++)
                {
                    // Dates are written as yyyy-MM-dd HH:mm:ss text and text fields go through
                    // escaparTexto. A null text field concatenates as an empty string inside the
                    // quotes.
                    query += "(" + nuevos[i].id.ToString() + ","
                        + nuevos[i].reference.ToString() + ",'"
                        + escaparTexto(nuevos[i].idno) + "',"
                        + nuevos[i].leaveprivilege.ToString() + ",'"
                        + nuevos[i].cd_created_at.ToString("yyyy-MM-dd HH:mm:ss") + "','"
                        + nuevos[i].cd_updated_at.ToString("yyyy-MM-dd HH:mm:ss") + "','"
                        + escaparTexto(nuevos[i].firstname) + "','"
                        + escaparTexto(nuevos[i].middlename) + "','"
                        + escaparTexto(nuevos[i].lastname) + "','"
                        + escaparTexto(nuevos[i].gender) + "','"
                        + escaparTexto(nuevos[i].fingerprint) + "','"
                        + escaparTexto(nuevos[i].employmentstatus) + "','"
                        + escaparTexto(nuevos[i].employmenttype) + "','"
                        + nuevos[i].p_created_at.ToString("yyyy-MM-dd HH:mm:ss") +"','"
                        + nuevos[i].p_updated_at.ToString("yyyy-MM-dd HH:mm:ss")+"'),";
                }
                // Removes the comma after the last value group.
                query = query.Substring(0, query.Length - 1);
                ejecutarQuery(query);
            }
            // Stamps the status label with the local time of this sync.
            clockLabelActualizado.Text = configuracion.label_ServerConnected + ": " + DateTime.Now.ToString();
            cargarTablaEmpleados();
        }

        /// <summary>
        /// Doubles single quotes for SQL string literals, so O'Brien becomes O''Brien. Null stays
        /// null.
        /// </summary>
        private static string escaparTexto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Saves a new token and URL pair as a new settings row. Because checarApiToken reads the
        /// highest id, the newest pair takes effect on the next check. Any error is shown in full
        /// and gives false.
        /// </summary>
        public bool actualizarApiUrl(string nuevoUrl, string nuevoToken)
        {
            string query = "insert into settings (api_token,url) values (@api_token,@url)";
            try
            {
                ejecutarQuery(query, new SQLiteParameter("@api_token", nuevoToken), new SQLiteParameter("@url", nuevoUrl));
                return true;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs one statement on its own connection, which the using block disposes.
        /// </summary>
        public void ejecutarQuery(string query)
        {
            using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;New=True;Compress=True;"))
            {
                bd.Open();
                using (SQLiteCommand command = new SQLiteCommand(query, bd))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but binds the given parameters to the command first.
        /// </summary>
        public void ejecutarQuery(string query, params SQLiteParameter[] parametros)
        {
            using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;New=True;Compress=True;"))
            {
                bd.Open();
                using (SQLiteCommand command = new SQLiteCommand(query, bd))
                {
                    command.Parameters.AddRange(parametros);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// On Enter, the box text is sent as the employee idno in the current mode. It is sent only
        /// when both api_connected and api_rfid are on; otherwise a message is shown. The box is
        /// cleared on every path. Only network errors from the request are caught here.
        /// </summary>
        private void clockTxtID_KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (api_connected)
                {
                    if (api_rfid)
                    {
                        try
                        {
                            registrarEntradaSalida(clockTxtID.Text, entrada ? "timein" : "timeout", "", "");
                        }
                        catch (WebException)
                        {
                            MessageBox.Show(configuracion.messageDescription_NoConnection, configuracion.messageTitle_NoConnection, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(configuracion.messageDescription_PINDisabled, configuracion.messageTitle_PINDisabled, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    MessageBox.Show(configuracion.messageDescription_NoConnection, configuracion.messageTitle_NoConnection, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                clockTxtID.Text = "";
            }
        }

        /// <summary>
        /// Opens the first connected reader and starts asynchronous capture with OnCaptured as the
        /// handler. With no reader attached, it does nothing and fingerprint input stays off.
        /// </summary>
        public void inicializarLector()
        {
            listaLectores = ReaderCollection.GetReaders();
            if (listaLectores.Count > 0)
            {
                lectorSeleccionado = listaLectores[0];
                SendMessage(Action.SendMessage, "Lector listo");
                SendMessage(Action.SendMessage, "Esperando lectura...");
                if (abrirLector())
                {
                    iniciarLecturaAsync(new Reader.CaptureCallback(OnCaptured));
                }
            }
        }
        /// <summary>
        /// Handles each capture. When api_fingerprint is off, it only shows a message. Otherwise it
        /// converts the capture to an ANSI template and either identifies it against every stored
        /// print or, while the enrollment window is open, sends the capture's FID XML to the server
        /// for that employee. Errors are reported through SendMessage and not thrown to the reader.
        /// </summary>
        public void OnCaptured(CaptureResult captureResult)
        {
            if (api_fingerprint)
            {
                try
                {
                    // Check capture quality and throw an error if bad.
                    if (!CheckCaptureResult(captureResult)) return;

                    encontrado = false;
                    SendMessage(Action.SendMessage, "Huella capturada");
                    // Create FMD from fid.
                    DataResult<Fmd> resultConversion = FeatureExtraction.CreateFmdFromFid(captureResult.Data, Constants.Formats.Fmd.ANSI);
                    // The raw FID XML is what gets stored for enrollment. Identification later
                    // rebuilds templates from it.
                    string fid = DPUruNet.Fid.SerializeXml(captureResult.Data);

                    if (resultConversion.ResultCode != Constants.ResultCode.DP_SUCCESS)
                    {
                        throw new Exception(resultConversion.ResultCode.ToString());
                    }
                    if (this.fingerprint == null)
                    {
                        string query = "SELECT * FROM employees";
                        using (var bd = new SQLiteConnection("Data Source=test.db;Version=3;Compress=True;"))
                        {
                            bd.Open();
                            using (SQLiteCommand command = new SQLiteCommand(query, bd))
                            {
                                using (SQLiteDataReader reader = command.ExecuteReader())
                                {
                                    secondFinger = resultConversion.Data;

                                    // Scans rows in table order and stops at the first employee
                                    // whose stored print scores below the threshold. Rows with an
                                    // empty fingerprint column are skipped.
                                    while (reader.Read())
                                    {
                                        string xmlFid = Convert.ToString(reader[10]);
                                        if (xmlFid != "")
                                        {
                                            DPUruNet.Fid dataLeido = DPUruNet.Fid.DeserializeXml(xmlFid);
                                            resultConversion = FeatureExtraction.CreateFmdFromFid(dataLeido, Constants.Formats.Fmd.ANSI);
                                            firstFinger = resultConversion.Data;
                                            CompareResult compare = Comparison.Compare(firstFinger, 0, secondFinger, 0);
                                            if (compare.ResultCode != Constants.ResultCode.DP_SUCCESS)
                                            {
                                                throw new Exception(compare.ResultCode.ToString());
                                            }

                                            // The score counts as a match when it is lower than
                                            // the threshold, which here is int.MaxValue / 100000 =
                                            // 21474 after integer division.
                                            if (compare.Score < (PROBABILITY_ONE / 100000))
                                            {
                                                SendMessage(Action.SendMessage, "Bienvenido " + Convert.ToString(reader[6]));
                                                // Column 2 is the idno that the API expects. The
                                                // reply is shown later by the clock tick.
                                                registrarEntradaSalida(Convert.ToString(reader[2]), entrada ? "timein" : "timeout", "", "");
                                                encontrado = true;
                                                break;
                                            }
                                            count = 0;
                                        }
                                        
                                    }
                                }
                            }
                            bd.Close();
                        }
                        if (!encontrado)
                        {
                            SendMessage(Action.SendMessage, "Usuario no encontrado, intente de nuevo");
                        }
                        else
                        {
                            encontrado = false;
                        }
                        SendMessage(Action.SendMessage, "Esperando lectura...");
                    }
                    else
                    {
                        // Enrollment mode: the capture is registered for the employee shown in the
                        // fingerprint window instead of being matched.
                        guardarFingerprint(fid);
                    }

                }
                catch (Exception ex)
                {
                    SendMessage(Action.SendMessage, "Ocurrió un error, intente de nuevo" + ex.ToString());
                }
            }
            else
            {
                if (api_connected)
                {
                    MessageBox.Show(configuracion.messageDescription_FingerprintDisabled, configuracion.messageTitle_FingerprintDisabled, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(configuracion.messageDescription_NoConnection, configuracion.messageTitle_NoConnection, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// Posts the FID XML for the employee held by the open fingerprint window. On success it
        /// closes that window on the UI dispatcher and clears the field, so the next capture goes
        /// back to identification. On a server error it shows a message and leaves enrollment mode
        /// on.
        /// </summary>
        public void guardarFingerprint(string huella)
        {
            string url2 = url + "/api/registerFingerprint";

            fingerprintData request = new fingerprintData();
            request.employeeId = this.fingerprint.idUsuario;
            request.fingerprint = huella;
            request.api_token = api_token;
            var payload2 = JsonConvert.SerializeObject(request);

            var request2 = WebRequest.Create(url2);
            request2.Method = "POST";
            request2.ContentType = "application/json";

            using (var streamWriter = new StreamWriter(request2.GetRequestStream()))
            {
                streamWriter.Write(payload2);
            }

            HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();

            string result2 = null;
            using (response2)
            {
                result2 = new StreamReader(response2.GetResponseStream()).ReadToEnd();
            }
            fingerprintResponse respuestaHuella = JsonConvert.DeserializeObject<fingerprintResponse>(result2);
            if (!respuestaHuella.error)
            {
                this.Dispatcher.Invoke(new System.Action(() => {
                    this.fingerprint.Close();
                    this.fingerprint = null;
                }));
                MessageBox.Show(configuracion.messageDescription_FingerprintCapturedSuccess, configuracion.messageTitle_FingerprintCapturedSuccess, MessageBoxButton.OK, MessageBoxImage.None);
            }
            else
            {
                MessageBox.Show(configuracion.messageDescription_FingerprintCapturedError, configuracion.messageTitle_FingerprintCapturedError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns true for a usable capture. It returns false only when no data came back, the
        /// result code is success and the quality is canceled. It throws for a failing result code
        /// or any other quality, and OnCaptured reports that as an error.
        /// </summary>
        public bool CheckCaptureResult(CaptureResult captureResult)
        {
            
                if (captureResult.Data == null|| captureResult.ResultCode != Constants.ResultCode.DP_SUCCESS)
                {
                    if (captureResult.ResultCode != Constants.ResultCode.DP_SUCCESS)
                    {
                        throw new Exception(captureResult.ResultCode.ToString());
                    }

                    if (captureResult.Quality != Constants.CaptureQuality.DP_QUALITY_CANCELED)
                    {
                        throw new Exception("Quality - " + captureResult.Quality);
                    }
                    return false;
                }
                else
                    return true;
        }

        /// <summary>
        /// Opens the reader with cooperative priority. A failing result code is shown and gives
        /// false, which stops inicializarLector from starting capture.
        /// </summary>
        public bool abrirLector()
        {
            Constants.ResultCode result = lectorSeleccionado.Open(Constants.CapturePriority.DP_PRIORITY_COOPERATIVE);
            if (result != Constants.ResultCode.DP_SUCCESS)
            {
                MessageBox.Show("Error " + result);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Subscribes the handler to the reader's capture event, then starts an asynchronous
        /// capture. It returns whether that start succeeded.
        /// </summary>
        public bool iniciarLecturaAsync(Reader.CaptureCallback OnCaptured)
        {
            lectorSeleccionado.On_Captured += new Reader.CaptureCallback(OnCaptured);

            // Call capture
            if (!CaptureFingerAsync())
            {
                return false;
            }
            else return true;
        }
        /// <summary>
        /// Checks the reader state, then requests an ANSI FID capture at the first resolution the
        /// reader reports. Any failure is shown and gives false.
        /// </summary>
        public bool CaptureFingerAsync()
        {
            try
            {
                
                // Check capture conditions
                GetStatus();

                // Call capture async
                Constants.ResultCode result = lectorSeleccionado.CaptureAsync(Constants.Formats.Fid.ANSI, Constants.CaptureProcessing.DP_IMG_PROC_DEFAULT, lectorSeleccionado.Capabilities.Resolutions[0]);

                if (result != Constants.ResultCode.DP_SUCCESS)
                {
                    throw new Exception("" + result);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Throws unless the reader can capture. A busy reader gets one 50 ms pause and a reader
        /// that needs calibration is calibrated; in both cases the method returns without checking
        /// the status again.
        /// </summary>
        public void GetStatus()
        {
            var readerStatusResult = lectorSeleccionado.GetStatus();

            if (readerStatusResult != Constants.ResultCode.DP_SUCCESS)
            {
                throw new Exception("" + readerStatusResult);
            }

            if (lectorSeleccionado.Status.Status == Constants.ReaderStatuses.DP_STATUS_BUSY)
            {
                Thread.Sleep(50);
            }
            else if (lectorSeleccionado.Status.Status == Constants.ReaderStatuses.DP_STATUS_NEED_CALIBRATION)
            {
                lectorSeleccionado.Calibrate();
            }
            else if (lectorSeleccionado.Status.Status != Constants.ReaderStatuses.DP_STATUS_READY)
            {
                throw new Exception("Reader Status - " + lectorSeleccionado.Status.Status);
            }
        }
        /// <summary>
        /// Posts one attendance event with the given idno and type ("timein" or "timeout") to
        /// /api/registerAttendance and stores the parsed reply in respuesta. Setting mensajeAbierto
        /// afterwards hands the display to the next clock tick. Both callers pass empty comment and
        /// ip.
        /// </summary>
        public void registrarEntradaSalida(string idUsuario, string type, string clockin_comment, string ip)
        {

            string url = this.url + "/api/registerAttendance";

            attendanceData request=new attendanceData();
            request.idno = idUsuario;
            request.type = type;
            request.clockin_comment = clockin_comment;
            request.ip = ip;
            request.api_token = api_token;
            var payload = JsonConvert.SerializeObject(request);

            var request2 = WebRequest.Create(url);
            request2.Method = "POST";
            request2.ContentType = "application/json";

            using (var streamWriter = new StreamWriter(request2.GetRequestStream()))
            {
                streamWriter.Write(payload);
            }

            HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();
            
            string result2 = null;
            using (response2)
            {
                result2 = new StreamReader(response2.GetResponseStream()).ReadToEnd();
            }
            respuesta = JsonConvert.DeserializeObject<attendanceResponse>(result2);
            mensajeAbierto = true;
        }

        /// <summary>
        /// Shows the error panel when the reply carries a non-empty error, and the success panel
        /// otherwise. On a successful clock-in for someone without a stored print, and only when
        /// fingerprints are enabled, it offers to open the enrollment window.
        /// </summary>
        public void ShowMensaje(attendanceResponse response)
        {

            if (response != null)
            {
                if (response.error != "")
                {
                    clockSuccessMsg.Visibility = Visibility.Hidden;
                    clockErrorMsg.Visibility = Visibility.Visible;
                    clockLabelMsgErrorTop.Text = configuracion.label_Welcome;
                    clockLabelMsgErrorBottom.Text = response.error;
                }
                else
                {
                    clockErrorMsg.Visibility = Visibility.Hidden;
                    clockSuccessMsg.Visibility = Visibility.Visible;
                    // Setting Text replaces any earlier inlines, so the bold name appended next
                    // does not pile up across replies.
                    clockLabelMsgSuccessTop.Text = configuracion.label_Welcome;
   
                    clockLabelMsgSuccessTop.Inlines.Add(new Bold(new Run(response.firstname+" "+response.lastname)));

                    clockLabelMsgSuccessBottomRun1.Text = response.type == "timein" ? configuracion.label_ClockIn+" " : configuracion.label_ClockOut+" ";
                    clockLabelMsgSuccessBottomRun2.Text = response.time;
                    clockLabelMsgSuccessBottomRun3.Text = ". "+configuracion.label_Success; 

                    if (!response.hasFingerprint && response.type == "timein")
                    {
                        if (api_fingerprint)
                        {
                            MessageBoxResult result = MessageBox.Show(configuracion.messageDescription_NoFingerprintRegistered, configuracion.messageTitle_NoFingerprintRegistered, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                            if (result == MessageBoxResult.Yes)
                            {
                                // Assigning the field before the modal dialog opens puts
                                // OnCaptured into enrollment mode for as long as the window is
                                // open.
                                fingerprint = new fingerprint(response.firstname + " " + response.lastname, response.employeeId, this);
                                fingerprint.ShowDialog();

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Closes the enrollment window through the UI dispatcher so it can be called from other
        /// threads. Clearing the field returns captures to identification.
        /// </summary>
        public void cerrarFingerprintWindow()
        {

            this.Dispatcher.Invoke(new System.Action(() => {
                this.fingerprint.Close();
                this.fingerprint = null;
            }));
        }
        /// <summary>
        /// Runs an empty action on the window's dispatcher. Any exception is swallowed so that
        /// status calls cannot interrupt capture handling.
        /// </summary>
        private void SendMessage(Action action, string payload)
        {
            try
            {
                switch (action)
                {
                    case Action.SendMessage:
                        this.Dispatcher.Invoke(new System.Action(() => { }));
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens a new settings dialog, prefilled with the current pair, and waits until it is
        /// closed.
        /// </summary>
        private void ConfigurarBtn_onClick(object sender, RoutedEventArgs e)
        {
            settings = new Settings(this);
            getSettingsApiUrl();
            settings.ShowDialog();
        }
    }
}
