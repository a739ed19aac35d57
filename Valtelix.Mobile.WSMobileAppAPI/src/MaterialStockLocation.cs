using System.Data.Linq.Mapping;
using System.Data.Linq;

using System.Linq.Expressions;
