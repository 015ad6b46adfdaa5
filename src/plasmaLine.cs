using UnityEngine;

/// <summary>
/// Serializable settings and emitter for one beam line; subclasses change only the point layout.
/// </summary>
[System.Serializable]
public class PlasmaLine  {
	/// <summary>
	/// The line texture.
	/// </summary>
    public Material lineTexture;

	/// <summary>
	/// The size of the texture.
	/// </summary>
	public float textureSize;
	
	
	/// <summary>
	/// The amount of dots.
	/// </summary>
	public int lineDots;
	
	/// <summary>
	/// if set to <c>true</c> dot calculation depends on the length of the line.
	/// </summary>
	public bool dotCalculation;
	
	
	/// <summary>
	/// The scale of the random offset of the particles.
	/// </summary>
	public float lineScale;
	
	/// <summary>
	/// The particle lifetime.
	/// </summary>
	public float particleLifetime;


    private ParticleEmitter emitter;
	private ParticleAnimator animator;
		
	
	/// <summary>
	/// Setup the emitter
	/// </summary>
	/// <param name="parent">
	/// The parent Transform on which the emitter is attached to.
	/// </param>
    public void Init(Transform parent)
    {
        // Init must run before RenderLine, which uses emitter and animator.
        emitter = Helper.BuildLegacyParticleSystem("particleEmitter", lineTexture, parent);
		animator = emitter.GetComponent<ParticleAnimator>();
    }

	/// <summary>
	/// Generates the positions of the emitter.
	/// </summary>
	/// <returns>
	/// The <see cref="Vector3[]"/> with points.
	/// </returns>
	/// <param name='position'>
	/// The starting position.
	/// </param>
	/// <param name='direction'>
	/// The direction in which the laser shall go.
	/// </param>
	/// <param name='t'>
	/// time.
	/// </param>
	public virtual Vector3[] generateLine(Vector3 position, Vector3 direction, float t) {
		 // Always returns at least two points, the start and start + direction.
		 Vector3[] line = dotCalculation
            ? new Vector3[Mathf.RoundToInt(lineDots * direction.magnitude) + 2]
            : new Vector3[lineDots + 2];
        line[0] = position;
        line[line.Length - 1] = position + direction;
		for (int i = 1; i < line.Length - 1; i++)
        {
            Vector3 positionOnLine = position + Vector3.Scale(direction, Vector3.one * i / (float)(line.Length - 1));
            line[i] = positionOnLine;
			}
		return line;
	}
	
	/// <summary>
	/// Renders the line.
	/// </summary>
	/// <param name='position'>
	/// The start position.
	/// </param>
	/// <param name='direction'>
	/// The direction in which the laser shall shoot.
	/// </param>
	/// <param name='t'>
	/// time.
	/// </param>
	public virtual void RenderLine(Vector3 position, Vector3 direction, float t, Color colour)
    {
		animator.colorAnimation = Helper.SetAll(animator.colorAnimation, colour); 
		Vector3[] line = generateLine(position, direction, t);
		 for (int i = 0; i < line.Length; i++)
            emitter.Emit(
                 line[i],
                 Vector3.zero,
                 textureSize,
                 particleLifetime + i * 0.002f,
                 Color.white,
                 Random.Range(0, 360),
                 Random.Range(-10f, 10f) + i
                  );
			
    }
	
	
}




	
	
/// <summary>
/// An experimental line that moves the particles with the perlin noise algorithms.
/// </summary>
[System.Serializable]
public sealed class PerlinPlasmaLine : PlasmaLine {
	
	public override Vector3[] generateLine(Vector3 position, Vector3 direction, float t) {
		
		 Vector3[] line = dotCalculation
            ? new Vector3[Mathf.RoundToInt(lineDots * direction.magnitude) + 2]
            : new Vector3[lineDots + 2];
        line[0] = position;
        line[line.Length - 1] = position + direction;
		// One random roll per call, so the noise pattern jumps to a new angle every frame.
		Quaternion lineOffset = Quaternion.AngleAxis(Random.Range(0, 360), direction);
        for (int i = 1; i < line.Length - 1; i++)
        {

            Vector3 positionOnLine = position + Vector3.Scale(direction, Vector3.one * i / (float)(line.Length - 1));
			Vector3 perlinValue = new Vector3(Mathr.perlinVec2(Time.time + i * 0.1f).x,Mathr.perlinVec2(Time.time + i * 0.1f).y,0);
			perlinValue = lineOffset * perlinValue;
            // The tween factor uses i / Length rather than Length - 1, so it never reaches 1 at
            // the last interior point.
            line[i] = positionOnLine + Mathr.RotateToDirection(Vector3.forward, direction.normalized, perlinValue * Mathr.CustomTweening((float)i / (float)line.Length) * lineScale);

        }
		return line;
	}
}

/// <summary>
/// An experimental plasm line that rotates its particles ariund the line.
/// </summary>	
[System.Serializable]
public sealed class RotatingPlasmaLine : PlasmaLine {
	
	public float rotateSpeed;
	
	public override Vector3[] generateLine(Vector3 position, Vector3 direction, float t) {
		Vector3[] line = dotCalculation
            ? new Vector3[Mathf.RoundToInt(lineDots * direction.magnitude) + 2]
            : new Vector3[lineDots + 2];
        line[0] = position;
        line[line.Length - 1] = position + direction;
		for (int i = 1; i < line.Length - 1; i++)
        {
            Vector3 positionOnLine = position + Vector3.Scale(direction, Vector3.one * i / (float)(line.Length - 1));
            Vector3 rotatedLineDirection = Quaternion.FromToRotation(Vector3.forward, Vector3.right) * direction.normalized;
            // Same degree scaling as the Plasma outer line: 2·π² degrees per index step.
            Vector3 rotatedLinePosition = Quaternion.AngleAxis(((Time.time) * rotateSpeed - i) * Mathf.PI * (Mathf.PI * 2), direction) * rotatedLineDirection;
            line[i] = positionOnLine + rotatedLinePosition * Mathr.CustomTweening((float)i / (float)line.Length) * lineScale;
			}
		return line;
		
		
	}
	
	
}
