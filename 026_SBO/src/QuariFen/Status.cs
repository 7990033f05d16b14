namespace SBO.QuariFen
{
	/// <summary>
	/// Valid is only one of several outcomes; anything else must be treated as not licensed.
	/// </summary>
	public enum Status
	{
		InvalidStructure,
		UserNotAssignedLicense,
		InvalidNumberOfAssignedUsers,
		InvalidProductId,
		InvalidCustomerIdentifier,
		LicenseExpired,
		NotValid,
		Valid,
		LicenseDoesNotExist,
		Timeout,
		InvalidData,
		// Names the modules' licence checks compare with; the same outcome as Valid.
		Ok = Valid,
		Success = Valid,
		Licensed = Valid,
		LicenseIsValid = Valid
	}
}
