extern alias SelsaRex;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // A ZXY500 that loses its sensor (status 223's fail-safe bit, status 34 = NO_SENSOR) puts the window in No Sensor mode
    public partial class SelsaRexTests
    {
        [Fact]
        public void LostSensorOpensTheFailSafeForm()
        {
            bool lost = false;
            string indicator = null;
            Drive(() =>
            {
                if (MVPContainer.AboutPage_Presenter == null || GlobalParameters.controller == null || !GlobalParameters.controller.isConnected) return;
                if (!lost) { lost = true; LibraryUsbControllerTests.Zystub("sensor off"); return; }
                if (!Application.OpenForms.OfType<FailSafeView>().Any()) return;
                indicator = ((I_IndicatorBarView)MVPContainer.IndicatorBar_View).FailsafeIndicator_Label.Text;
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
            }, 30);
            Assert.Equal("No Sensor", indicator);
            Assert.True(GlobalParameters.controller.FailSafeMode);
        }
    }
}
