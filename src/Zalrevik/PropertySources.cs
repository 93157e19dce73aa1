using System.Collections.Generic;

namespace Zalrevik {
    /// <summary>
    /// The property sources in order of precedence, first one first.
    /// </summary>
    public interface PropertySources : IEnumerable<PropertySource> {
    }
}
