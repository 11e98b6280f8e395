using System;
using UnityEngine;
using System.Collections.Generic;
 
/// <summary>
/// A class intended to be used as a members of a List. This class will hold information about what has been logged
/// </summary>
[Serializable]
public class LogStorage
{
    public string VisibleString;
	public LogType StringType;
    public string StackTrace;
    public LogStorage(string InVisibleString, LogType InStringType, string InStackTrace)
    {
        VisibleString = InVisibleString;
        StringType = InStringType;
        StackTrace = InStackTrace;
    }
}
 
/// <summary>
/// Settings that define how the logger will appear
/// </summary>
[Serializable]
public class LoggerSettings
{
    /// <summary>
    /// Should the console start hidden?
    /// </summary>
    public bool StartHidden = false;
    /// <summary>
    /// Should the Console be allowed to popup again? This will only happen upon new messages if the console was hidden
    /// </summary>
    public bool AllowReopen = true;
    /// <summary>
    /// The amount of lines to show in the console before the rest are cut off
    /// </summary>
    public int MaxLinesVisible = 20;
    /// <summary>
    /// the amount of room between lines
    /// </summary>
    public float LabelSpacing = 4;
    /// <summary>
    /// The size of the font inside the console
    /// </summary>
    public int FontSize = 18;

	/// <summary>
	/// Repeat count at which identical messages are cut off in the console.
	/// </summary>
	public int RepeatedMessageCutOff = 5;
}
