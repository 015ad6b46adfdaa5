/// <summary>
/// Contract for objects that perform one parameterless Setup step.
/// </summary>
public interface ILumosSetup
{
	void Setup();
}
