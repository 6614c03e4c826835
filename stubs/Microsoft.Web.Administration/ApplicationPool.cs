// Stand-in for IIS's configuration API (IIS is a host program, not here): the application pools, kept in memory.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public class ApplicationPool
    {
        public string Name { get; set; }
    }

    public class ApplicationPoolCollection : List<ApplicationPool>
    {
        internal ApplicationPoolCollection(IEnumerable<ApplicationPool> applicationPools)
        {
            AddRange(applicationPools.Select(x => new ApplicationPool { Name = x.Name }));
        }

        public ApplicationPool Add(string name)
        {
            var applicationPool = new ApplicationPool { Name = name };
            Add(applicationPool);
            return applicationPool;
        }
    }
}
