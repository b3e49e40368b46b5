/// <summary>
/// Where DevicePositionOffset moves its object.
/// </summary>
public enum OffsetCase
{
    None,
    Top,
    Bottom,
    TopAndBottom
}
