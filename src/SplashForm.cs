/*
 * Welcome window shown at start-up, with a logo, a title, a button that enters the application and
 * a button that opens a donation page in the default browser. Entering hides the splash, prepares
 * the database and shows MainForm modally. Closing the splash afterwards ends Application.Run, so
 * the whole program exits when the main window is closed.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class SplashForm : Form
    {
        public SplashForm()
        {
            Text = "HR Manager";
            Width = 420;
            Height = 350;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            BackColor = Color.FromArgb(35, 30, 45); // sfondo scuro moderno

            // logo.png is loaded from the current working directory; Image.FromFile throws
            // FileNotFoundException if the file is absent, before the window is shown.
            var logo = new PictureBox
            {
                Image = Image.FromFile("logo.png"),
                SizeMode = PictureBoxSizeMode.Zoom,
                Dock = DockStyle.Top,
                Height = 150,
                Margin = new Padding(10)
            };

            var titolo = new Label
            {
                Text = "Benvenuto in HR Manager",
                ForeColor = Color.WhiteSmoke,
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Top,
                Height = 30
            };

            var btnEntra = new Button
            {
                Text = "Entra",
                Width = 100,
                Height = 40,
                BackColor = Color.SteelBlue,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Anchor = AnchorStyles.Bottom
            };
            // Order matters: Initialize creates the tables before MainForm's constructor reads
            // employees, and ShowDialog blocks until MainForm closes, after which Close ends the
            // splash and with it the application.
            btnEntra.Click += (s, e) =>
            {
                Hide();
                HRDatabase.Initialize();
                new MainForm().ShowDialog();
                Close();
            };

            var btnDona = new Button
            {
                Text = "❤️ Dona ora",
                Width = 120,
                Height = 35,
                BackColor = Color.OrangeRed,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9, FontStyle.Bold),
                Anchor = AnchorStyles.Bottom
            };
            btnDona.Click += (s, e) =>
            {
                // UseShellExecute must be true for a web address to open in the default browser;
                // on .NET Core and later it defaults to false.
                Process.Start(new ProcessStartInfo
                {
                    FileName = "https://donate.example/support-my-journey",
                    UseShellExecute = true
                });
            };

            var layout = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                Padding = new Padding(20),
                BackColor = Color.Transparent,
                AutoScroll = true
            };

            layout.Controls.Add(logo);
            layout.Controls.Add(titolo);
            // The flow breaks start the Entra button on a new row after the title and put the
            // donate button on the row below it.
            layout.SetFlowBreak(titolo, true);
            layout.Controls.Add(btnEntra);
            layout.Controls.Add(btnDona);
            layout.SetFlowBreak(btnEntra, true);

            Controls.Add(layout);
        }
    }
}
