using System;

/// <summary>
/// Serializable so Unity can save and show instances in the inspector.
/// </summary>
[Serializable]
public class Message {
    // The Message's text
    public string text;
    // The Message's lifetime
    public double duration;
    // Whether the Message is active 
    public bool active;
    // The time at which the Message becomes active
    public double startTime;
}
