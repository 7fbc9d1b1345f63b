/*
 * Pairs a ResultSettings payload with a message; both stay null until assigned.
 */
namespace attendance {
    public class SettingsAPI
    {
        public ResultSettings result { get; set; }
        public string message { get; set; }

    }
}
