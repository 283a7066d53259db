/*
 * Defines what an about page view must expose: a write-only slot for its presenter, and read-only
 * access to its Windows Forms label controls.
 */
using System.Windows.Forms;

namespace WelleRel
{
    namespace Views
    {


        public interface I_AboutPageView
        {
            // Properties
            Presenters.AboutPagePresenter Presenter { set; }

            /// <summary>
            /// The getters hand out the controls themselves, so a caller changes their text
            /// directly.
            /// </summary>
            Label       SelsaRexVersion_Label       { get;  }
            Label       SupportedControllers_Label  { get;  }
            Label       Copyright_Label             { get;  }
            Label       Address_Label               { get;  }
            Label       Telephone_Label             { get;  }
            Label       Fax_Label                   { get;  }
            LinkLabel   Support_LinkLabel           { get;  }
            LinkLabel   Email_LinkLabel             { get;  }
        }
    }
}
