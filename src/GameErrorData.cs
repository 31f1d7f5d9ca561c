/*
 * Plain data holder for one log entry: its Unity LogType, condition text and stack trace.
 */
using UnityEngine;

public class GameErrorData
{
    public LogType ErrorType;
    public string Condition;
    public string StackTrace;

    public GameErrorData(LogType logType, string condition, string stackTrace)
    {
        this.ErrorType = logType;
        Condition = condition;
        StackTrace = stackTrace;
    }
}
