/*
 * Defines two shapes of one user. LicenceUser binds fields of the OUSR user table, and
 * LicenceUserViewModel binds columns of the BOY_DT1 data source. The view model drops Groups and
 * adds RowNumberInMapping, so code copying between them must supply that number itself.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    //License user holds properties directly bound to the SAP user table
    [B1Table("OUSR")]
    public class LicenceUser : IB1Object
    {
        [B1Field("USER_CODE")]
        public string Username { get; private set; }

        [B1Field("U_NAME")]
        public string Name { get; private set; }

        [B1Field("SUPERUSER")]
        public bool Superuser { get; private set; }

        [B1Field("Locked")]
        public bool Locked { get; private set; }

        [B1Field("GROUPS")]
        public int Groups { get; private set; }

        [B1Field("USERID")]
        public int UserId { get; private set; }

        public LicenceUser()
        {
        }
    }

    //License user view model holds properties related to the form (UI) items
    [B1Data("BOY_DT1")]
    public class LicenceUserViewModel : IB1Object
    {
        [B1DataColumn("BOY_DT1a")]
        public string Username { get; private set; }

        [B1DataColumn("BOY_DT1b")]
        public string Name { get; private set; }

        [B1DataColumn("BOY_DT1c")]
        public bool Superuser { get; private set; }

        [B1DataColumn("BOY_DT1d")]
        public bool Locked { get; private set; }

        /// <summary>
        /// Column letters do not follow declaration order: UserId is BOY_DT1f and
        /// RowNumberInMapping is BOY_DT1e. Reordering properties must keep these names.
        /// </summary>
        [B1DataColumn("BOY_DT1f")]
        public int UserId { get; private set; }
        
        [B1DataColumn("BOY_DT1e")]
        public int RowNumberInMapping { get; private set; }

        /// <summary>
        /// userId precedes rowNumberInMapping, and both are int, so swapping them still compiles.
        /// </summary>
        public LicenceUserViewModel(string username, string name, bool superuser, bool locked, int userId, int rowNumberInMapping)
        {
            Username = username;
            Name = name;
            Superuser = superuser;
            Locked = locked;
            UserId = userId;
            RowNumberInMapping = rowNumberInMapping;
        }
    }
}
