/*
 * Declares an empty layout class whose only member is a parameterless constructor that does
 * nothing and holds no state.
 */
using CommonLibraries.DatabaseManager;
using WelriLix;

        namespace FDVLib
        {
            public class cJTLayout
            {

                #region Construktor

                /// <summary>
                /// Construktor
                /// </summary>
                public cJTLayout()
                {


                }
                #endregion

            }
        }
