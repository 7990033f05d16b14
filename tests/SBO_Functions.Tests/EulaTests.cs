using System;
using System.Linq;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace SBO.Tests
{
    [Collection("host")]
    public class EulaTests
    {
        [Fact]
        public void TheAgreementFormShowsTheAgreementShippedBesideTheAddOnWithItsName()
        {
            // As after the restart that follows the first start, with a window of the client in front.
            SBO.QuariFen.Addon.RequiresRestart = false;
            new B1Form("Sales Order", "139", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            EulaVersionForm.OpenForm(new Version(2, 1, 0, 7));

            var form = B1Form.GetFormsOfType(EulaVersionForm.FormType).Last();
            var text = form.UserDatasources["BOY_4"].ValueAsString;
            Assert.Contains("Test add-on", text);
            Assert.DoesNotContain("_ADDON_NAME_", text);
            Assert.Contains("2.1.0.7", form.Title);
        }
    }
}
