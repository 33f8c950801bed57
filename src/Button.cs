/// <summary>
/// Exposes Control's isActive flag; the setter only stores the value.
/// </summary>
public class Button : Control {
	public bool IsActive {
		get { return isActive; }
		set { isActive = value; }
	}
}
