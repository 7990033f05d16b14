/*
 * Reads and writes the NN configuration record with code 3. GetConfiguration fetches it, and the
 * callback passed to GetRecord adds a default record with that code if none exists.
 * UpdateConfiguration writes a changed record back.
 */
using QuickCreate.Model.Nnm;
using SBO.DI;

namespace QuickCreate.Control.NNM
{
    public class NnmConfigurationController
    {
        public static NnConfiguration GetConfiguration()
        {
            // The default record is added with its three flags false and a null third argument.
            var result = B1UserTable.ObjectGenerator<NnConfiguration>.GetRecord("3",
                                                                      delegate(B1UserTable x)
                                                                          {
                                                                              //If we don't have the configuration object, we create one
                                                                              B1UserTable.AddRecordIfItDoesNotExist(new NnConfiguration("3", "NN Markedsdata", null, false, false, false));
                                                                          });
            return result;
        }


        public static void UpdateConfiguration(NnConfiguration configuration)
        {
            B1UserTable.UpdateRecord(configuration);
        }
    }
}
