/*
 * An exception subclass that passes its message straight to System.Exception.
 */
using UnityEngine;

public class SqliteException : System.Exception
{

    public SqliteException(string message) : base(message)
    {
    }
}
