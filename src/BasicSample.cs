/*
 * Sample screen whose help and status texts come from inspector fields, pushed into the shared UI
 * at startup.
 */
using UnityEngine;

public class BasicSample : SampleBase
{
    public string helpText = "Help text here";
    public string statusText = string.Empty;

    protected override string GetHelpText()
    {
        return helpText;
    }

    protected override void Start()
    {
        base.Start();
        UI.StatusText = statusText;
    }
}
