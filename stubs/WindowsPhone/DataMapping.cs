// Stand-in for the Windows Phone 7 SDK (Microsoft.Phone.Data.Linq.Mapping): the index declaration
// of a mapped table; SQL Server Compact's indexes are left to the database file here.
using System;

namespace Microsoft.Phone.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IndexAttribute : Attribute
    {
        public string Name { get; set; }

        public string Columns { get; set; }
    }
}
