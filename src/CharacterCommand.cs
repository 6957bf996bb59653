using System;

/// <summary>
/// The basic abstract class for a character command
/// </summary>
public abstract class CharacterCommand {
    /// <summary>
    /// Executes the command, then calls the optional OnCommandComplete callback when complete.
    /// </summary>
    /// <param name="onCommandComplete">optional onCommandComplete callback, which can be used for effects</param>
    public abstract void Execute(Action onCommandComplete);
}
