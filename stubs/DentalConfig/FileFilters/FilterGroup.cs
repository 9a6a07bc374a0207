// Stand-in for the maker's DentalConfig library: a named group of file-name wildcards.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DentalConfig.FileFilters
{
    public class FilterGroup
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// File-name wildcards such as *.stl.
        /// </summary>
        [XmlElement("Filter")]
        public List<string> Filters { get; set; } = new List<string>();
    }
}
