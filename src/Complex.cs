/*
 * A complex number held as the cosine and sine of an angle; multiplying by another adds its angle,
 * which is how FastOscillationGenerator turns its phase on by whole steps.
 */
public struct Complex
{
	public float cos;
	public float sin;

	public Complex Multiplied(Complex other)
	{
		Complex result;
		result.cos = cos * other.cos - sin * other.sin;
		result.sin = cos * other.sin + sin * other.cos;
		return result;
	}
}
