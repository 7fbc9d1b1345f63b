/*
 * Carries an employee's idno, entry type, comment, IP and token as plain strings, all null until
 * assigned.
 */
namespace attendance {
    public class  attendanceData {

        public string idno { get; set; }
        public string type { get; set; }
        public string clockin_comment { get; set; }
        public string ip { get; set; }
        public string api_token { get; set; }

    }
}
