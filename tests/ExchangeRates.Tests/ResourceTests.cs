using System.IO;
using System.Linq;
using Elderix.ExchangeRates;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace ExchangeRates.Tests
{
    public partial class ModuleTests
    {
        [Fact]
        public void Choosing_an_oanda_source_opens_the_subscription_dialog()
        {
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = View.ConfigurationForm.FormType, BeforeAction = true }, true), null);
            var form = B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last();
            var source = (ComboBox)Application.Current.Forms.Item(form.UniqueID).Items.Item("BOY_9").Specific;

            foreach (var provider in new[] { ExchangeRatesProvider.HmRevenueAndCustoms, ExchangeRatesProvider.OandaBid })
            {
                source.Select(((int)provider).ToString(), BoSearchKey.psk_ByValue);
                _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_9", EventType = BoEventTypes.et_COMBO_SELECT, BeforeAction = false }, true), form);
                Assert.Equal(provider == ExchangeRatesProvider.OandaBid, B1Form.GetFormsOfType(View.CredentialsDialog.FormType).Any());
            }
        }

        [Fact]
        public void The_converter_menu_shows_the_image_shipped_with_the_add_on()
        {
            var menu = Application.Current.Menus.Item("BOY_EXCHANGE_CONVERT");

            Assert.True(File.Exists(menu.Image), menu.Image);
        }
    }
}
