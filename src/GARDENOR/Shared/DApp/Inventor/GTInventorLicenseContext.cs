/*
 * License context for the "gardenor_inventor" feature; its education check returns false until
 * InitEducationMode switches it to return true.
 */
using Shared.License;

namespace GARDENOR.Shared.DApp.Inventor;

/// <summary>
/// Description of inventor type license context.
///
/// </summary>
public class GTInventorLicenseContext : GTAbstractLicenseContext
{
	public GTInventorLicenseContext()
	{
		CheckEducationFunction = () => false;
	}

	public override string GetFeature()
	{
		return "gardenor_inventor";
	}

	internal void InitEducationMode(string licEntry)
	{
		CheckEducationFunction = () => true;
	}
}
