/// <summary>
/// Signature for handlers told that a redirected input button was pressed; the handler receives
/// that button.
/// </summary>
public delegate void OnRedirectInputButtonPressedDelegate(RedirectedInputButton button);
