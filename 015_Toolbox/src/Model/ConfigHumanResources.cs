/*
 * Holds a single human-resources switch, stored in U_BOY_HIDE of the shared config table; the
 * parameterless constructor leaves it false.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigHumanResources : IB1Object
    {
        [B1Field("U_BOY_HIDE")]
        public bool UseHideFromList { get; internal set; }

        public ConfigHumanResources(bool useHideFromList)
        {
            UseHideFromList = useHideFromList;
        }

        public ConfigHumanResources()
        {
        }
    }
}
