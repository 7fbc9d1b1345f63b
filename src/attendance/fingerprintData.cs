/*
 * The employee id, fingerprint text and token; the strings stay null until assigned.
 */
namespace attendance {
    public class  fingerprintData
    {
        public int employeeId { get; set; }
        public string fingerprint { get; set; }
        public string api_token { get; set; }
    }
}
