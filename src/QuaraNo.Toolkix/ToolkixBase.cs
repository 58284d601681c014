/*
 * Lazily loads the embedded riskkix.txt resource, builds one RiskyKix per line, and keeps the list
 * for later calls on the same instance.
 */
using System.Collections.Generic;

namespace QuaraNo.Common.Toolkix
{
    public abstract class ToolkixBase
    {
        private const string resourceName = "QuaraNo.Toolkix.Resource.riskkix.txt";
        /// <summary>
        /// Null until the first GetRiskyKix call; as an instance field, every new object reads the
        /// resource again.
        /// </summary>
        private List<RiskyKix> _RiskyKixList;

        protected List<RiskyKix> GetRiskyKix()
        {
            if (_RiskyKixList == null)
            {
                List<RiskyKix> oList = new List<RiskyKix>();
                using (var stream = typeof(ToolkixBase).Assembly.GetManifestResourceStream(resourceName))
                {
                    using (var rdr = new System.IO.StreamReader(stream))
                    {
                        string s;
                        while ((s = rdr.ReadLine()) != null)
                        {
                            oList.Add(new RiskyKix(s));
                        }
                    }
                }
                // Assigned only after every line has parsed, so a throwing line leaves the cache
                // null for the next call.
                _RiskyKixList = oList;
            }
            return _RiskyKixList;
        }
    }
}
