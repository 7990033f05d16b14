using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.FormItems;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// Typed access to the licence administration screen, form type "60070".
    /// </summary>
    public abstract class LicenseAdministrationSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60070";

        /// <summary>
        /// This constructor is public even though the class is abstract, so only derived classes
        /// can still call it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseAdministrationSystemForm()
            : base(FormType)
        {
        }

        /// <summary>
        /// Layout ids of the licence administration items, grouped by item kind.
        /// </summary>
        private struct Base
        {
            /// <summary>
            /// Button ids. "1" and "2" are the Ok and Cancel buttons.
            /// </summary>
            public struct Button
            {
                /// <summary>
                ///   Gets the layout id of the Ok Button.
                /// </summary>
                public static string Ok
                {
                    get
                    {
                        return "1";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Cancel Button.
                /// </summary>
                public static string Cancel
                {
                    get
                    {
                        return "2";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Refresh Button.
                /// </summary>
                public static string Refresh
                {
                    get
                    {
                        return "3";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Import License File Button.
                /// </summary>
                public static string ImportLicenseFile
                {
                    get
                    {
                        return "5";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the LicenseServerLockedUnlocked Button.
                /// </summary>
                public static string LicenseServerLockedUnlocked
                {
                    get
                    {
                        return "29";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Change Button.
                /// </summary>
                public static string Change
                {
                    get
                    {
                        return "10000076";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Browse Button.
                /// </summary>
                public static string Browse
                {
                    get
                    {
                        return "28";
                    }
                }
            }

            /// <summary>
            /// Ids of the edit texts that show company, licence, licence server and port.
            /// </summary>
            public struct EditText
            {
                /// <summary>
                ///   Gets the layout id of the Company EditText.
                /// </summary>
                public static string Company
                {
                    get
                    {
                        return "10000073";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the License EditText.
                /// </summary>
                public static string License
                {
                    get
                    {
                        return "10000075";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the LicenseServer EditText.
                /// </summary>
                public static string LicenseServer
                {
                    get
                    {
                        return "27";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Port EditText.
                /// </summary>
                public static string Port
                {
                    get
                    {
                        return "10000061";
                    }
                }
            }

            /// <summary>
            /// Ids of the tabs on the licence screen.
            /// </summary>
            public struct Folder
            {
                /// <summary>
                ///   Gets the layout id of the Allocation Folder.
                /// </summary>
                public static string Allocation
                {
                    get
                    {
                        return "6";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Components Folder.
                /// </summary>
                public static string Components
                {
                    get
                    {
                        return "7";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Assignment Folder.
                /// </summary>
                public static string Assignment
                {
                    get
                    {
                        return "234000001";
                    }
                }
            }

            /// <summary>
            /// Ids of the matrices for users, licences, external licences, components and
            /// assignments.
            /// </summary>
            public struct Matrix
            {
                /// <summary>
                ///   Gets the layout id of the Users Matrix.
                /// </summary>
                public static string Users
                {
                    get
                    {
                        return "4";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Licenses Matrix.
                /// </summary>
                public static string Licenses
                {
                    get
                    {
                        return "18";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the ExternalLicenses Matrix.
                /// </summary>
                public static string ExternalLicenses
                {
                    get
                    {
                        return "10000071";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the LicenseComponents Matrix.
                /// </summary>
                public static string LicenseComponents
                {
                    get
                    {
                        return "8";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Assignment Matrix.
                /// </summary>
                public static string Assignment
                {
                    get
                    {
                        return "234000002";
                    }
                }
            }

            /// <summary>
            /// Ids of the rectangles that frame the screen areas.
            /// </summary>
            public struct Rectangle
            {
                /// <summary>
                ///   Gets the layout id of the Left Rectangle.
                /// </summary>
                public static string Left
                {
                    get
                    {
                        return "21";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Right Rectangle.
                /// </summary>
                public static string Right
                {
                    get
                    {
                        return "22";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Top Rectangle.
                /// </summary>
                public static string Top
                {
                    get
                    {
                        return "25";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Bottom Rectangle.
                /// </summary>
                public static string Bottom
                {
                    get
                    {
                        return "24";
                    }
                }
            }

            /// <summary>
            /// Ids of the labels next to the company, licence and port edit texts.
            /// </summary>
            public struct StaticText
            {
                /// <summary>
                ///   Gets the layout id of the Company StaticText.
                /// </summary>
                public static string Company
                {
                    get
                    {
                        return "10000072";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the License StaticText.
                /// </summary>
                public static string License
                {
                    get
                    {
                        return "10000074";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the Port StaticText.
                /// </summary>
                public static string Port
                {
                    get
                    {
                        return "10000062";
                    }
                }
            }
        }


        #region Accessible Form Items



        #region Rectangles

        /// <summary>
        /// Gets the Rectangle used to display the right bound splitter.
        /// </summary>
        public B1Rectangle RectangleRight
        {
            get
            {
                // Each accessor looks up its item by id in the collection of its item kind, so an
                // id used in the wrong collection is not found.
                return Rectangles[Base.Rectangle.Right];
            }
        }

        /// <summary>
        /// Gets the Rectangle used to display the left bound splitter.
        /// </summary>
        public B1Rectangle RectangleLeft
        {
            get
            {
                return Rectangles[Base.Rectangle.Left];
            }
        }

        /// <summary>
        /// Gets the Rectangle used to display the bottom bound splitter.
        /// </summary>
        public B1Rectangle RectangleBottom
        {
            get
            {
                return Rectangles[Base.Rectangle.Bottom];
            }
        }

        /// <summary>
        /// Gets the Rectangle used to display the top bound splitter.
        /// </summary>
        public B1Rectangle RectangleTop
        {
            get
            {
                return Rectangles[Base.Rectangle.Top];
            }
        }

        #endregion

        #region EditTexts

        /// <summary>
        /// Gets the EditText used to display the company name.
        /// </summary>
        public B1EditText EditTextCompany
        {
            get
            {
                return EditTexts[Base.EditText.Company];
            }
        }

        /// <summary>
        /// Gets the EditText used to display the license server.
        /// </summary>
        public B1EditText EditTextLicenseServer
        {
            get
            {
                return EditTexts[Base.EditText.LicenseServer];
            }
        }

        /// <summary>
        /// Gets the EditText used to display the license name.
        /// </summary>
        public B1EditText EditTextLicense
        {
            get
            {
                return EditTexts[Base.EditText.License];
            }
        }

        /// <summary>
        /// Gets the EditText used to display the port.
        /// </summary>
        public B1EditText EditTextPort
        {
            get
            {
                return EditTexts[Base.EditText.Port];
            }
        }

        #endregion

        #region Matrixes

        /// <summary>
        /// Gets the Matrix used to display the users.
        /// </summary>
        public B1Matrix MatrixUser
        {
            get
            {
                // Gets the matrix built from the Users id "4".
                return Matrixes[Base.Matrix.Users];
            }
        }

        /// <summary>
        /// Gets the Matrix used to display the external licenses.
        /// </summary>
        public B1Matrix MatrixExternalLicenses
        {
            get
            {
                return Matrixes[Base.Matrix.ExternalLicenses];
            }
        }

        /// <summary>
        /// Gets the Matrix used to list licenses.
        /// </summary>
        public B1Matrix MatrixLicenses
        {
            get
            {
                return Matrixes[Base.Matrix.Licenses];
            }
        }

        /// <summary>
        /// Gets the Matrix used to list license components
        /// </summary>
        public B1Matrix MatrixLicenseComponents
        {
            get
            {
                return Matrixes[Base.Matrix.LicenseComponents];
            }
        }

        /// <summary>
        /// Gets the Matrix used to display the license assignments.
        /// </summary>
        public B1Matrix MatrixAssignment
        {
            get
            {
                // The Assignment matrix and the Assignment folder have different ids, "234000002"
                // and "234000001".
                return Matrixes[Base.Matrix.Assignment];
            }
        }

        #endregion

        #region StaticTexts

        /// <summary>
        /// Gets the StaticText used to label the Company EditText.
        /// </summary>
        public B1StaticText StaticTextCompany
        {
            get
            {
                return StaticTexts[Base.StaticText.Company];
            }
        }

        /// <summary>
        /// Gets the StaticText used to label the License EditText.
        /// </summary>
        public B1StaticText StaticTextLicense
        {
            get
            {
                return StaticTexts[Base.StaticText.License];
            }
        }

        /// <summary>
        /// Gets the StaticText used to label the Port EditText.
        /// </summary>
        public B1StaticText StaticTextPort
        {
            get
            {
                return StaticTexts[Base.StaticText.Port];
            }
        }

        #endregion

        #region Buttons


        /// <summary>
        /// Gets the Button used to lock/unlock the license server.
        /// </summary>
        public B1Button ButtonLicenseServerLockedUnlocked
        {
            get
            {
                // Gets the button that switches the licence server between locked and unlocked.
                return Buttons[Base.Button.LicenseServerLockedUnlocked];
            }
        }

        /// <summary>
        /// Gets the Button ued to refresh dynamic form elements.
        /// </summary>
        public B1Button ButtonRefresh
        {
            get
            {
                return Buttons[Base.Button.Refresh];
            }
        }

        /// <summary>
        /// Gets the Button ued to import external licenses.
        /// </summary>
        public B1Button ButtonImportLicenseFile
        {
            get
            {
                return Buttons[Base.Button.ImportLicenseFile];
            }
        }

        /// <summary>
        /// Gets the Button used to cancel and close the window.
        /// </summary>
        public B1Button ButtonCancel
        {
            get
            {
                return Buttons[Base.Button.Cancel];
            }
        }

        /// <summary>
        /// Gets the Button used to accept changes and close the window.
        /// </summary>
        public B1Button ButtonOk
        {
            get
            {
                // Ok is id "1", the same id the Ok button has on the client's other screens.
                return Buttons[Base.Button.Ok];
            }
        }

        /// <summary>
        /// Gets the Change Button.
        /// </summary>
        public B1Button ButtonChange
        {
            get
            {
                return Buttons[Base.Button.Change];
            }
        }

        /// <summary>
        /// Gets the Browse Button.
        /// </summary>
        public B1Button ButtonBrowse
        {
            get
            {
                return Buttons[Base.Button.Browse];
            }
        }

        #endregion


        #endregion

    }
}
