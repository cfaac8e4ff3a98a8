/// <summary>
/// Ways an object floats: force, position, collider height, or none.
/// </summary>
public enum FloatingType
{
    AddForce = 0,
    MoveByPosition = 1,
    ChangeColliderY = 2,
    None = 3
}
