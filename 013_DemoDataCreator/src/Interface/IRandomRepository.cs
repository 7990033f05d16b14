/*
 * Contract for sources that return a list of existing records.
 */
using System.Collections.Generic;

namespace DemoDataCreator.Interface
{
    public interface IRandomRepository<T>
    {
        List<T> GetRange();
    }
}
