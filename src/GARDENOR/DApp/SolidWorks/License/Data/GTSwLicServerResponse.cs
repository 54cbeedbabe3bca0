/*
 * Holds one feature's license counts from a license server answer, together with its users. The
 * string constructor parses the used and free text. AddToCount and AddUsers fold further answers
 * into one total, and the copy constructor lets that merging happen on a copy. UserList renders
 * the gathered users for display.
 */
using GARDENOR.Shared.DApp.Creo.License;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GARDENOR.DApp.SolidWorks.License.Data
{
  [NotifyPropertyChangedAttribute]
  public class GTSwLicServerResponse : GTBindableBaseNoValidation
  {
    /// <summary>
    /// Copies the answer; the user list is a new list with the same users, so merging into the
    /// copy leaves the original unchanged.
    /// </summary>
    public GTSwLicServerResponse(GTSwLicServerResponse other)
    {
      FeatureName = other.FeatureName;
      Free = other.Free;
      Used = other.Used;
      Version = other.Version;
      VendorStringSd = other.VendorStringSd;
      VendorStringSn = other.VendorStringSn;
      IsBorrowed = other.IsBorrowed;
      BorrowedTimeLeft = other.BorrowedTimeLeft;
      BorrowedTimeTotal = other.BorrowedTimeTotal;
      StartDate = other.StartDate;
      // A null user list in the source becomes an empty list, so User is not null after this
      // constructor.
      User = new List<GTPtcLicUser>(other.User ?? new List<GTPtcLicUser>());
    }

    /// <summary>
    /// An answer from one "Users of" line. Used comes before free, because Free is stored net of
    /// Used: free is the count issued.
    /// </summary>
    public GTSwLicServerResponse(string featureName, string used, string free)
    {
      FeatureName = featureName;
      User = new List<GTPtcLicUser>();
      AddUsed(used);
      AddFree(free);
    }

    public int BorrowedTimeLeft { get; set; }
    public int BorrowedTimeTotal { get; set; }
    public string FeatureName { get; set; }
    public int Free { get; set; }
    public bool IsBorrowed { get; set; }
    public DateTime StartDate { get; set; }
    public int Used { get; set; }
    public List<GTPtcLicUser> User { get; set; }

    public string UserList
    {
      get
      {
        StringBuilder userList = new StringBuilder("");
        foreach (GTPtcLicUser u in User.Where(u => u.Name != null))
        {
          // Alias is shown instead of Name when it is set; users without a Name are skipped.
          userList.Append(u.Alias.IsEmpty() ? u.Name : u.Alias).Append("\n");
        }
        // TrimEnd drops the final newline; with no users the result is an empty string.
        return userList.Length == 0 ? string.Empty : userList.ToString().TrimEnd();
      }
    }

    public string VendorStringSd { get; set; }
    public string VendorStringSn { get; set; }

    public string Version { get; set; }

    public void AddFree(string free)
    {
      // With used 3 and free 10, Free becomes 7. On null, non-numeric or overflowing text the
      // exception is swallowed and Free keeps its old value.
      try { Free = int.Parse(free) - Used; }
      catch { }
    }

    public void AddToCount(GTSwLicServerResponse licServerResponse)
    {
      // -1 on either side carries through: 7 and 2 give 9, while 7 and -1 give -1.
      if (Free == -1 || licServerResponse.Free == -1) Free = -1; else Free += licServerResponse.Free;
      Used += licServerResponse.Used;
    }
    public void AddUsed(string used)
    {
      try { Used = int.Parse(used); }
      catch { }
    }

    public void AddUsers(List<GTPtcLicUser> user)
    {
      if (user == null) return;
      // Users already present, as judged by Contains, are not added twice.
      foreach (GTPtcLicUser u in user.Where(u => !User.Contains(u))) User.Add(u);
    }
    public void SetBorrowedTimeLeft(string timeLeft)
    {
      // As with the other parsers here, bad text leaves the old value in place.
      try { BorrowedTimeLeft = int.Parse(timeLeft); }
      catch { }
    }
    public void SetBorrowedTimeTotal(string timeTotal)
    {
      try { BorrowedTimeTotal = int.Parse(timeTotal); }
      catch { }
    }
  }
}
