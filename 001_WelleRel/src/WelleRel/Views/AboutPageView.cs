/*
 * A Windows Forms user control for the About tab that hands its designer-built labels and link
 * labels to a presenter through read-only properties and passes link clicks on to that presenter.
 * The presenter fills in every text, colour and visited state. The view holds no logic of its own.
 * The Presenter property must be assigned before either link is clicked, because both handlers
 * call it without a null check.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    /// <summary>
    /// This is the About view tab which gives the user information about the application.
    /// </summary>
    public partial class AboutPageView : UserControl, I_AboutPageView
    {
        #region Attributes

        /// <summary>
        /// The presenter tied to this view.
        /// </summary>
        public Presenters.AboutPagePresenter Presenter { get; set; }

        /// <summary>
        /// Each property returns the control itself, not its text, so the presenter can set Text,
        /// ForeColor or LinkVisited directly.
        /// </summary>
        public Label SelsaRexVersion_Label
        {
            get { return label_About_SelsaRexVersion_Show; }
        }

        public Label SupportedControllers_Label
        {
            get { return label_About_SupportedControllers_Show; }
        }

        public Label Copyright_Label
        {
            get { return label_About_Copyright; }
        }

        public Label Address_Label
        {
            get { return label_About_ContactDetails; }
        }

        public Label Telephone_Label
        {
            get { return label_TelephoneNumber; }
        }

        public Label Fax_Label
        {
            get { return label_FaxNumber; }
        }

        public LinkLabel Support_LinkLabel
        {
            get { return link_label_support; }
        }

        public LinkLabel Email_LinkLabel
        {
            get { return link_label_email; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent creates the child controls and hooks LinkClicked to the two handlers
        /// below; until it runs, the properties above return null.
        /// </summary>
        public AboutPageView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Opening the page and marking the link visited are left to the presenter.
        /// </summary>
        private void link_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Presenter.OnSupportLink_Clicked();
        }

        private void link_label_email_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Presenter.OnEmailLink_Clicked();
        }
    }
}
