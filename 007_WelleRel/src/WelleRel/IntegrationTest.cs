/*
 * Builds one row of a device test report. Each instance owns a panel with name, result and comment
 * labels. Static state shared by all instances sets where each new row sits and whether a blank
 * line comes before it in the text report. resetTests should run before a new batch of rows is
 * built. A row is filled through setTestResult and setTestComment, and read back as a fixed-column
 * line or as an IntegrationTestDetails.
 */
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;

namespace WelleRel
{
    public class IntegrationTest
    {
        /// <summary>
        /// These statics are shared by every instance: the number of rows and the base y since the
        /// last resetTests, and whether the next row built gets a leading blank report line.
        /// </summary>
        private static int testCount = 0;
        private static int yBase = Y_INIT;
        
        public readonly Panel panel;
        private const int Y_INIT = 50;
        private bool separator;
        private Label lbl_Name;
        private Label lbl_Result;
        private Label lbl_Comment;
        private int yLocation;
        private const int FieldHeight = 40;
        private static bool primeSeparation = false;
        public string debugDetail { get; set; }

        /// <summary>
        /// An IntegrationTest represents a single test whose result and status we present.
        /// The ultimate purpose is to produce a PASS/FAIL/WARNING report for an
        ///  attached device.
        /// </summary>
        private readonly Color TextColour = Color.RoyalBlue;
        public IntegrationTest(string _result)
        {
            // Takes the pending separator flag and clears it, so only the first row built after
            // addPadding gets the extra line break.
            separator = primeSeparation;
            primeSeparation = false;
            debugDetail = "";

            panel = new Panel();
            panel.Size = new Size(920, 40 + 4);
            panel.AutoSize = true;
            lbl_Name = new Label();
            lbl_Result = new Label();
            lbl_Comment = new Label();
            lbl_Name.ForeColor = TextColour;
            lbl_Result.ForeColor = Color.Green;
            lbl_Comment.ForeColor = TextColour;
            lbl_Name.Size = new Size(150, FieldHeight);
            lbl_Result.Size = new Size(100, FieldHeight);
            lbl_Comment.Size = new Size(panel.Width - 282, FieldHeight);
            lbl_Comment.AutoSize = true;
            lbl_Name.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbl_Result.Font = new Font("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbl_Comment.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point, 0);
            panel.Controls.Add(lbl_Name);
            panel.Controls.Add(lbl_Result);
            panel.Controls.Add(lbl_Comment);
            lbl_Name.Text = _result+" ";
            lbl_Result.Text = "... ";
            lbl_Comment.Text = "";
            // The y position is fixed at construction. With yBase at 50, the third row after
            // resetTests (testCount 2) lands at 50 + 2 × 49 = 148. After one addPadding, every
            // later row sits 10 pixels lower.
            yLocation = yBase + testCount * 49;
            testCount = testCount + 1;
        }

        public static void addPadding()
        {
            yBase += 10;
            primeSeparation = true;
        }

        public static void resetTests()
        {
            yBase = Y_INIT;
            testCount = 0;
            primeSeparation = false;
        }

        public string getReportText()
        {
            System.Text.StringBuilder typeA = new System.Text.StringBuilder();
            typeA.Append(lbl_Name.Text);
            // Pads the name to column 24 and the result to column 34. A 9-character name gets 15
            // spaces; a name of 24 or more characters gets none and runs straight into the result.
            while (typeA.Length<24)
                typeA.Append(' ');
            typeA.Append(lbl_Result.Text);
            while (typeA.Length < 34)
                typeA.Append(' ');
            typeA.Append(lbl_Comment.Text.Replace("\n"," "));
            // debugDetail follows the comment with no space, and it is the only part that ends
            // with a line break.
            if(debugDetail != "")
            {
                typeA.Append(debugDetail + "\r\n");
            }
            if(separator)
                typeA.Insert(0, "\r\n");
            return typeA.ToString();
        }

        public void setLocation()
        {
            int yPos = yLocation;
            int xPos = 2;
            panel.Location = new Point(xPos, yPos);
            yPos = 2;
            lbl_Name.Location = new Point(xPos, yPos);
            xPos = 165;
            lbl_Result.Location = new Point(xPos, yPos);
            xPos = 280;
            lbl_Comment.Location = new Point(xPos,yPos);
        }

        public void setTestResult(string _result)
        {
            lbl_Result.Text = _result;
            // The prefix tests ignore case, so "PASS" and "Passed" show green and "fail…" shows
            // red. Anything else, a warning for example, shows blue.
            if (_result.StartsWith("pass", System.StringComparison.OrdinalIgnoreCase))
                lbl_Result.ForeColor = Color.Green;
            else if (_result.StartsWith("fail", System.StringComparison.OrdinalIgnoreCase))
                lbl_Result.ForeColor = Color.Red;
            else 
                lbl_Result.ForeColor = Color.Blue;
        }
        public IntegrationTestDetails GetTestResult()
        {
            IntegrationTestDetails details = new IntegrationTestDetails();
            details.name = lbl_Name.Text;
            details.comment = lbl_Comment.Text;
            // Uses a case-insensitive substring test, not the prefix test of setTestResult. A
            // result that was never set, which still reads "... ", counts as Fail.
            if (lbl_Result.Text.ToUpper().Contains("PASS"))
            {
                details.result = IntegrationTestResult.Pass;
            }
            else if (lbl_Result.Text.ToUpper().Contains("WARNING"))
            {
                details.result = IntegrationTestResult.Warning;
            }
            else
            {
                details.result = IntegrationTestResult.Fail;
            }
            return details;
        }


        public void setTestComment(string _comment)
        {
            lbl_Comment.Text = _comment;
        }

        internal void setVisible(bool visible)
        {
            // Applies the position stored at construction before showing or hiding the row.
            setLocation();
            panel.Visible = visible;
            lbl_Name.Visible = visible;
            lbl_Result.Visible = visible;
            lbl_Comment.Visible = visible;
        }

        internal void setDebugDetail(string _debugDetail)
        {
            debugDetail= _debugDetail;
        }
    }
}
