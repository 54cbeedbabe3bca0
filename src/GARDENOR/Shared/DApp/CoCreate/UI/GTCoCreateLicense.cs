/*
 * Holds one license's key and name, fixed at construction, plus settable text fields and a list of
 * user names. UsedBy joins the non-empty names into newline-separated text for display.
 * GTCoCreateLicenseList is an ObservableCollection of these licenses, so bound lists update when
 * items are added or removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Shared.Extensions;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    /// <summary>
    /// GTCoCreateLicense.
    /// </summary>
    public class GTCoCreateLicense
    {
        #region CONSTRUCTOR

        public GTCoCreateLicense(string key, string name, string avi, string used)
        {
            LicenseKey = key;
            LicenseName = name;
            LicenseAvi = avi;
            LicenseUsed = used;

            // Starts as an empty list so that UsedBy can enumerate it right after construction.
            UserList = new List<string>();
        }

        #endregion

        #region PROPERTIES

        public string LicenseAvi { get; set; }

        public string LicenseKey { get; }

        public string LicenseName { get; }

        public string LicenseUsed { get; set; }

        public string UsedBy
        {
            get
            {
                var sb = new StringBuilder("");
                foreach (var u in UserList.Where(u => !u.IsEmpty()))
                {
                    sb.Append(u).Append("\n");
                }

                // TrimEnd drops the trailing newline. For example, ["a", "", "b"] gives "a\nb".
                var res = sb.Length == 0 ? string.Empty : sb.ToString().TrimEnd();
                return res;
            }
        }

        public List<string> UserList { get; set; } 

        #endregion
    }

    /// <summary>
    /// GTCoCreateLicenseList.
    /// Helper ObservableCollection for easier XAML binding
    /// </summary>
    public class GTCoCreateLicenseList : ObservableCollection<GTCoCreateLicense>
    {

    } 
}
