/*
 * Carries only a token, which stays null until it is assigned.
 */
namespace attendance {
    public class getEmployees
    {
        public string api_token { get; set; }
    }
}
