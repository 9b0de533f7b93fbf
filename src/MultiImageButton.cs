using UnityEngine.UI;

/// <summary>
/// A button whose several images follow its state; it behaves as a Button.
/// </summary>
public class MultiImageButton : Button
{
}
