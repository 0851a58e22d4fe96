using System;
using System.Linq;

namespace ChartboostSDK
{	
	/// <summary>
	/// Type of level event.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so 0, the value of an unset field, matches no named member.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}
	
	
	/// <summary>
	/// Click Error from Chartboost.
	/// </summary>
	public enum CBClickError
	{
		UriInvalid = 0,
		UriUnrecognized = 1,
		AgeGateFailure = 2,
		Internal = 3
	}
	
	
	/// <summary>
	/// Status bar interaction type.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Ignore = 0 is the default for an unset field.
		/// </summary>
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
	}
}
