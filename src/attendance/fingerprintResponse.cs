namespace attendance {
    public class fingerprintResponse
    {
        /// <summary>
        /// error is a bool here, but a string in attendanceResponse.
        /// </summary>
        public string message { get; set; }
        public bool error { get; set; }
    }
}
