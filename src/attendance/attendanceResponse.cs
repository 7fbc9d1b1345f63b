/*
 * Holds the fields of an attendance result: employee identity and name parts, times in and out,
 * statuses, total hours, an error text, whether a fingerprint is registered, and the employee id.
 * Every value is kept as text except the fingerprint flag and the id. Unlike the auto-property
 * classes, each backing field is initialized, so any value that is never set reads as an empty
 * string, false or zero rather than null.
 */
namespace attendance {
    public class attendanceResponse
    {
        /// <summary>
        /// The empty-string default lets callers compare or print without a null check, as long as
        /// nothing later assigns null through the setter.
        /// </summary>
        private string Error = "";
        private string Employee = "";
        private string Idno = "";
        private string Reference = "";
        private string Date = "";
        private string Timein = "";
        private string Status_timein = "";
        private string Comment = "";
        private string Type = "";
        private string Time = "";
        private string Lastname = "";
        private string Firstname = "";
        private string Mi = "";
        private string Timeout = "";
        private string Totalhours = "";
        private string Status_timeout = "";
        /// <summary>
        /// Starts false, so a result that never sets it reports that no fingerprint is registered.
        /// </summary>
        private bool HasFingerprint = false;
        /// <summary>
        /// Zero is the default whenever no id was assigned.
        /// </summary>
        private int EmployeeId = 0;

        /// <summary>
        /// The setters store whatever they receive, including null, with no trimming or validation.
        /// </summary>
        public string error { get=> Error; set => Error=value; }
        public string employee { get=>Employee; set => Employee=value; }
        public string idno { get=>Idno; set =>Idno=value; }
        public string reference { get=>Reference; set =>Reference=value; }
        public string date { get=>Date; set =>Date=value; }
        public string timein { get=>Timein; set =>Timein=value; }
        public string status_timein { get=>Status_timein; set =>Status_timein=value; }
        public string comment { get=>Comment; set =>Comment=value; }
        public string type { get=>Type; set =>Type=value; }
        public string time { get=>Time; set =>Time=value; }
        public string lastname { get=> Lastname; set => Lastname=value; }
        public string firstname { get=>Firstname; set =>Firstname=value; }
        public string mi { get=>Mi; set =>Mi=value; }
        public string timeout { get=>Timeout; set =>Timeout=value; }
        public string totalhours { get=>Totalhours; set =>Totalhours=value; }
        public string status_timeout { get=>Status_timeout; set =>Status_timeout=value; }
        public bool hasFingerprint { get=>HasFingerprint; set =>HasFingerprint=value; }
        public int employeeId { get=>EmployeeId; set =>EmployeeId=value; }
    }
}
