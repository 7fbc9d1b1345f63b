/*
 * A message with an error flag; the flag defaults to false.
 */
namespace attendance {
    public class fingerprintResponse
    {
        public string message { get; set; }
        public bool error { get; set; }
    }
}
