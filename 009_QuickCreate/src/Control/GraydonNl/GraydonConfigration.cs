/*
 * Maps one row of the user table @BOY_23_QCP onto a credentials object and reads or writes it
 * through B1UserTable. GetConfiguration reads the row with code "5". It hands GetRecord a callback
 * that adds that row with null credentials if the row does not exist yet. UpdateConfiguration
 * writes the edited object back.
 */
namespace QuickCreate.Control.GraydonNl
{
    using Control.CompanyHouseUk;

    using SBO;
    using SBO.DI;

    [B1Table("@BOY_23_QCP")]
    public class GraydonConfigration : IConfiguration, IB1Object
    {
        public GraydonConfigration(string code, string name, string username, string password)
        {
            this.Code = code;
            this.Name = name;

            this.Username = username;
            this.Password = password;
        }

        public GraydonConfigration()
        {

        }

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_KRAKUSERNAME")]
        public string Username { get; set; }

        [B1Field("U_BOY_KRAKPASSWORD")]
        public string Password { get; set; }
    }

    public class GraydonConfigurationController : IConfigurationController
    {
        #region Implemented Interfaces

        #region IConfigurationController

        public IConfiguration GetConfiguration()
        {
            return B1UserTable.ObjectGenerator<GraydonConfigration>.GetRecord("5", x => B1UserTable.AddRecordIfItDoesNotExist(new GraydonConfigration("5", "Graydon Services", null, null)));
        }

        public void UpdateConfiguration(IConfiguration configuration)
        {
            // The explicit cast throws InvalidCastException for any other IConfiguration type, so
            // pass only GraydonConfigration instances, such as those returned by GetConfiguration.
            B1UserTable.UpdateRecord((GraydonConfigration)configuration);
        }

        #endregion
        #endregion
    }
}
