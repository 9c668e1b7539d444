/// <summary>
/// Components of pooled objects; ObjectPool calls these when it hands the object out and when it
/// takes it back.
/// </summary>
public interface IPooledObject
{
	void OnSpawn();
	void OnDespawn();
}
