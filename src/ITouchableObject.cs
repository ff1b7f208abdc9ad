/// <summary>An object that takes the touches TouchControler finds on it.</summary>
public interface ITouchableObject
{
    void OnTouchDown();
}
