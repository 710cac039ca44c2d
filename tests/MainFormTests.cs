/*
 * Drives the main window against a locally started server: fills in address and credentials, runs
 * the first FID synchronously and checks the output, then checks that a non-numeric parameter
 * gives an error.
 */
using System.Windows.Forms;
using Xunit;

namespace WS2Client.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void RunSynchronousFromTheWindow()
		{
			using (Server server = new Server())
			using (MainForm form = new MainForm())
			{
				form.Show();
				form.tURL.Text = server.Url;
				form.tUserName.Text = "user";
				form.tPassword.Text = "secret";
				form.lFID.SelectedIndex = 0;
				form.bRunSynchronous.PerformClick();
				Assert.StartsWith("RQID: 1\r\nCode: 0\r\n", form.tOutput.Text);
				Assert.Contains("Result: FID CUST01; BooleanParam ActiveOnly=true; IntParam MaxRows=10; StringParam CustomerNo=1001\r\n", form.tOutput.Text);

				// Found by position, so reordering the parameter panel's controls would make the
				// test edit another field.
				TextBox maxRows = (TextBox)form.pParams.Controls[1].Controls[1];
				maxRows.Text = "ten";
				form.bRunSynchronous.PerformClick();
				Assert.StartsWith("Error: ", form.tOutput.Text);
				maxRows.Text = "10";
				form.bRunSynchronous.PerformClick();
				// RQID 2, not 3: the request with "ten" was never sent.
				Assert.StartsWith("RQID: 2\r\n", form.tOutput.Text);
			}
		}
	}
}
