/// <summary>
/// HitObject returns whether the hit landed; TrueHitObject deals damage past the usual checks.
/// </summary>
public interface IHitableObject
{
	bool HitObject(int damage);
	void TrueHitObject(int damage);
}
