/*
 * Holds a settings list, which stays null until it is assigned.
 */
using System.Collections.Generic;

namespace attendance {
    public class ResultSettings
    {
        public IList<ResultSettingsAPI> settings { get; set; }
    }
}
