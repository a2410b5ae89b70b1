/*
 * Exposes the version Unity reports for the app.
 */
using UnityEngine;

public static class AppVersion
{
    public static string getVersion
    {
        get { return Application.version; }
    }
}
