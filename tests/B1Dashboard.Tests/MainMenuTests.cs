using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The widget area placed beside the client's main menu (form 169), hidden while a form of type 821 is open.</summary>
    public class MainMenuTests : HostTest
    {
        public MainMenuTests(HostFixture host) : base(host)
        {
        }

        private static B1Form MainMenu => B1Form.GetFirstFormOfType("169");

        private void Raise(string formType, BoEventTypes type, bool before)
        {
            var form = formType == "169" ? MainMenu : null;
            Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = form?.UniqueID ?? "F821", FormTypeEx = formType, EventType = type, BeforeAction = before, ActionSuccess = true }, true), form);
        }

        [Fact]
        public void The_area_sits_right_of_the_main_menu_and_takes_its_place_while_the_menu_is_hidden()
        {
            MainMenu.Left = 10;
            MainMenu.Width = 250;

            // The client's main menu holds its menu tree (a resize of a form without items is not passed on).
            if (MainMenu.Items.Count == 0) App.Forms.GetForm("169", 1).Items.Add("tree", BoFormItemTypes.it_EXTEDIT);

            Raise("169", BoEventTypes.et_FORM_RESIZE, false);
            Assert.Equal(260, Area.Left);

            // Window > Main Menu hides the menu: the area moves to the left edge before, and back after showing it.
            Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "1030", BeforeAction = true }, true), MainMenu);
            Assert.Equal(0, Area.Left);
            Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "1030", BeforeAction = false }, true), MainMenu);
            Assert.Equal(260, Area.Left);
        }

        [Fact]
        public void A_form_of_type_821_hides_the_area_until_it_closes()
        {
            Raise("821", BoEventTypes.et_FORM_LOAD, true);
            Assert.False(Area.Visible);

            Raise("821", BoEventTypes.et_FORM_UNLOAD, true);
            Assert.True(Area.Visible);
        }

        [Fact]
        public void Closing_the_main_menu_saves_that_it_is_not_shown_at_start_up()
        {
            MainMenu.Visible = false;
            try
            {
                Raise("169", BoEventTypes.et_FORM_UNLOAD, true);

                // The module waits on a background task until the menu has closed, then saves the user's settings.
                var saved = "";
                for (var i = 0; i < 200 && saved != "N"; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    saved = Query("SELECT U_BOY_SHOWMAINMENU FROM [@GARRINEX_USERSET] WHERE U_BOY_USERNAME = 'manager'").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).FirstOrDefault();
                }
                Assert.Equal("N", saved);
            }
            finally
            {
                MainMenu.Visible = true;
            }
        }
    }
}
