/*
 * Builds in code a window for calling the Cytavio service through CytavioRun. It holds connection
 * fields seeded from appSettings, two certificate lists from the current user's personal store,
 * definitions loaded from an XML file, and the parameters of the chosen definition. Choosing a
 * definition redraws its parameters. Each button goes through Call, which makes a fresh CytavioRun
 * from the fields as they stand, adds every parameter of the chosen definition, runs the call and
 * prints the outcome or the error.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using WS2Client.Cytavio;
using Cert = Microsoft.Web.Services2.Security.X509.X509Certificate;

namespace WS2Client
{
	/// <summary>
	/// The connection fields, the certificates, the request definitions with their parameters,
	/// the four calls and their output. Controls are made in code, as ParamPanel makes its own.
	/// </summary>
	class MainForm : Form
	{
		internal TextBox tURL, tTargetURL, tUserName, tPassword, tRQID, tOutput;
		internal ComboBox cLoginCert, cSignCert;
		internal CheckBox cShowFID;
		internal ListBox lFID;
		internal Panel pParams;
		internal Button bRunSynchronous, bRunAsynchronous, bCheckResult, bDateTime;
		/// <summary>
		/// Filled at the end of the constructor; the list, the parameter panel and every call read
		/// it through Selected.
		/// </summary>
		XmlDocument definitions = new XmlDocument();

		public MainForm()
		{
			Text = "WS2Client";
			ClientSize = new Size(900, 700);
			// Rows sit 26 pixels apart from y = 8: row 3 gives y = 86, and the certificate rows 4
			// and 5 give 112 and 138, just above the Show FID box at 164.
			tURL = AddField(0, "URL", Setting("URL"));
			tTargetURL = AddField(1, "Target URL", Setting("TargetURL"));
			tUserName = AddField(2, "User", Setting("UserName"));
			tPassword = AddField(3, "Password", "");
			tPassword.PasswordChar = '*';
			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);
			X509Certificate2Collection certificates = store.Certificates;
			cLoginCert = AddCertList(4, "Login certificate", certificates);
			cSignCert = AddCertList(5, "Sign certificate", certificates);
			store.Close();
			cShowFID = Add(new CheckBox(), 8, 164, 200, 20, "Show FID");
			cShowFID.CheckedChanged += delegate { ShowDefinitions(); };
			lFID = Add(new ListBox(), 8, 188, 250, 220, "");
			lFID.SelectedIndexChanged += delegate { ShowParameters(); };
			pParams = Add(new Panel(), 266, 188, 626, 220, "");
			pParams.AutoScroll = true;
			bRunSynchronous = Add(new Button(), 8, 416, 140, 24, "Run synchronous");
			bRunSynchronous.Click += delegate { Call(run => run.RunSynchronous(FID())); };
			bRunAsynchronous = Add(new Button(), 156, 416, 140, 24, "Run asynchronous");
			bRunAsynchronous.Click += delegate { Call(run => run.RunAsynchronous(FID())); };
			bCheckResult = Add(new Button(), 304, 416, 100, 24, "Check result");
			// int.Parse runs inside Call's try, after Init and the parameters, so an empty or
			// non-numeric RQID box shows its parse error in the output.
			bCheckResult.Click += delegate { Call(run => run.CheckRQResult(int.Parse(tRQID.Text))); };
			// Assigned after the handler above that reads it; that handler only runs on a click,
			// once the constructor has finished.
			tRQID = Add(new TextBox(), 412, 418, 80, 20, "");
			bDateTime = Add(new Button(), 500, 416, 140, 24, "Actual date/time");
			bDateTime.Click += delegate { Call(run => run.GetActualDateTime()); };
			tOutput = Add(new TextBox(), 8, 448, 884, 244, "");
			tOutput.Multiline = true;
			tOutput.ReadOnly = true;
			tOutput.ScrollBars = ScrollBars.Both;
			// The file named by the Definitions setting is taken relative to the program's folder,
			// not the working directory; a missing setting or file throws out of the constructor,
			// so no window opens.
			definitions.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("Definitions")));
			ShowDefinitions();
		}

		static string Setting(string key)
		{
			return ConfigurationManager.AppSettings[key];
		}

		T Add<T>(T control, int x, int y, int width, int height, string text) where T : Control
		{
			control.SetBounds(x, y, width, height);
			control.Text = text;
			Controls.Add(control);
			return control;
		}

		TextBox AddField(int row, string label, string text)
		{
			Add(new Label(), 8, 8 + row * 26, 120, 20, label);
			return Add(new TextBox(), 136, 8 + row * 26, 400, 20, text);
		}

		/// <summary>
		/// No certificate first, then each one of the store, with its private key; the chosen
		/// one's description stands beside the list.
		/// </summary>
		ComboBox AddCertList(int row, string label, X509Certificate2Collection certificates)
		{
			ComboBox list = Add(new ComboBox(), 136, 8 + row * 26, 250, 20, "");
			Label description = Add(new Label(), 394, 8 + row * 26, 498, 20, "");
			Add(new Label(), 8, 8 + row * 26, 120, 20, label);
			list.DropDownStyle = ComboBoxStyle.DropDownList;
			// Attached before the items are added, so setting SelectedIndex to 0 below already
			// fills the description for the empty first entry.
			list.SelectedIndexChanged += delegate { description.Text = ((ViewCert)list.SelectedItem).GetCertDescription(); };
			list.Items.Add(new ViewCert(null));
			foreach (X509Certificate2 certificate in certificates)
			{
				list.Items.Add(new ViewCert(new Cert(certificate)));
			}
			list.SelectedIndex = 0;
			return list;
		}

		void ShowDefinitions()
		{
			lFID.Items.Clear();
			foreach (XmlNode node in definitions.SelectNodes("/Definitions/Definition"))
			{
				lFID.Items.Add(new ViewFID(node, cShowFID.Checked));
			}
		}

		/// <summary>
		/// The chosen definition, or an empty one when none is chosen.
		/// </summary>
		XmlNode Selected()
		{
			// With nothing chosen, the new empty element makes every query below find nothing:
			// ShowParameters draws no panels and Call adds no parameters.
			return lFID.SelectedItem != null ? ((ViewFID)lFID.SelectedItem).GetNode() : definitions.CreateElement("Definition");
		}

		string FID()
		{
			// On the empty element SelectSingleNode gives null, so a Run button pressed with no
			// definition chosen throws here, inside Call's try, and the error is shown.
			return Selected().SelectSingleNode("Input/FID").InnerText;
		}

		void ShowParameters()
		{
			pParams.Controls.Clear();
			int row = 0;
			foreach (XmlNode node in Selected().SelectNodes("Input/Parameters/*"))
			{
				pParams.Controls.Add(new ParamPanel(row++, node));
			}
		}

		/// <summary>
		/// A new CytavioRun for each call, with each parameter of the chosen definition. A
		/// mistake is shown in the output.
		/// </summary>
		void Call(Func<CytavioRun, OutParamsShared> job)
		{
			try
			{
				CytavioRun run = new CytavioRun();
				run.Init(tURL.Text, tTargetURL.Text, tUserName.Text, tPassword.Text, ((ViewCert)cLoginCert.SelectedItem).GetCert(), ((ViewCert)cSignCert.SelectedItem).GetCert());
				run.timeOutSec = int.Parse(Setting("TimeOutSec"));
				foreach (XmlNode node in Selected().SelectNodes("Input/Parameters/*"))
				{
					AddParam(run, node);
				}
				OutParamsShared result = job(run);
				tRQID.Text = result.RQID.ToString();
				tOutput.Text = "RQID: " + result.RQID + "\r\nCode: " + result.Code + "\r\nDescription: " + result.Description + "\r\nResult: " + result.Result
					+ "\r\n\r\nSOAP request:\r\n" + run.getSoapRequest().OuterXml + "\r\n\r\nSOAP response:\r\n" + run.getSoapResponse().OuterXml
					+ "\r\n\r\nResponse signer: " + new ViewCert(run.signCertResponse()).GetCertDescription();
				run.Dispose();
			}
			catch (Exception e)
			{
				// Only the message is kept, and it replaces the previous output.
				tOutput.Text = "Error: " + e.Message;
			}
		}

		static void AddParam(CytavioRun run, XmlNode node)
		{
			string name = node.Attributes["Name"].InnerText;
			string value = node.InnerText;
			// The element name chooses the type, matched to ParamType without regard to case, so
			// intparam and IntParam both give IntParam; a name that is no member throws
			// ArgumentException.
			switch ((ParamType)Enum.Parse(typeof(ParamType), node.LocalName, true))
			{
				// bool.Parse takes true or false in any case; dates and decimals use the invariant
				// culture, so 99.5 reads alike on any machine, while int.Parse follows the current
				// culture.
				case ParamType.BooleanParam: run.AddBoolParam(name, bool.Parse(value)); break;
				case ParamType.DateParam: run.AddDateParam(name, DateTime.Parse(value, CultureInfo.InvariantCulture)); break;
				case ParamType.DateTimeParam: run.AddDateTimeParam(name, DateTime.Parse(value, CultureInfo.InvariantCulture)); break;
				case ParamType.DecimalParam: run.AddDecimalParam(name, decimal.Parse(value, CultureInfo.InvariantCulture)); break;
				case ParamType.IntParam: run.AddIntParam(name, int.Parse(value)); break;
				case ParamType.StringParam: run.AddStringParam(name, value); break;
				// The inner markup, not the text, is passed, so child elements reach the service
				// as XML.
				case ParamType.XmlParam: run.AddXmlParam(name, node.InnerXml); break;
			}
		}
	}
}
