/*
 * Runs CheckConnect twice. The first run uses the working parameters that Hosted sets and expects
 * the success message and the SID on the module. The second uses a wrong password and expects the
 * error text and a log that shows password=**** but never the password itself.
 */
using ceConfigurationWizard.Model;
using ceConfigurationWizard.Model.Properties;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TestConnectionLogsOkOrErrorWithMaskedPassword()
        {
            var hosted = new Hosted(connect: false);

            hosted.Click(ConfigurationWizard.EMenuItems.CheckConnect);
            Assert.True(hosted.Logged(string.Format(Resources.ConnectOracleOk, string.Empty)));
            Assert.Equal("aiis", hosted.Module.PropSid);

            hosted.View.Parametrs = Databases.AiisParametrs("wrong-secret");
            hosted.Click(ConfigurationWizard.EMenuItems.CheckConnect);
            // Formatting with empty arguments and trimming trailing spaces and dots leaves the
            // fixed part of the error message, which is what the log line must contain.
            Assert.True(hosted.Logged(string.Format(Resources.ConnectOracleError, "", "").TrimEnd(' ', '.')));
            Assert.True(hosted.Logged("password=****"));
            Assert.False(hosted.Logged("wrong-secret"));
        }
    }
}
