/*
 * Contract for creators that build a requested number of fake objects.
 */
using System.Collections.Generic;

namespace DemoDataCreator.Interface
{
    public interface IFakeDataCreator<T>
    {
        List<T> GenerateFakeData(int count);
    }
}
