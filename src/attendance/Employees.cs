/*
 * Plain data holders for an employee listing: Employees pairs a message with a Result, whose
 * employees list holds one Employee per person. They carry no logic. Any reference property,
 * including the list, stays null until it is assigned. The DateTime fields start at
 * DateTime.MinValue.
 */
using System.Collections.Generic;

namespace attendance {
    public class Employees {
        public Result result { get; set; }
        public string message { get; set; }
    }

    public class Result {
        public IList<Employee> employees { get; set; }
    }

    public class Employee {
        public int id { get; set; }
        public int reference { get; set; }
        public string idno { get; set; }
        public int leaveprivilege { get; set; }
        public System.DateTime cd_created_at { get; set; }
        public System.DateTime cd_updated_at { get; set; }
        public string firstname { get; set; }
        public string middlename { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        public string fingerprint { get; set; }
        public string employmentstatus { get; set; }
        public string employmenttype { get; set; }
        public System.DateTime p_created_at { get; set; }
        public System.DateTime p_updated_at { get; set; }
    }
}
