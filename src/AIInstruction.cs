using System;

/// <summary>
/// The different instructions an AI will follow when interacting with nodes
/// </summary>
[Serializable]
public class AIInstruction
{
	/// <summary>
	/// The different kinds of instructions for the AI.
	/// </summary>
	public enum InstructionType { MoveToNextNode, LookForTarget, Idle, Wait }

	/// <summary>
	/// The instruction this AI will do
	/// </summary>
	public InstructionType instruction;

	/// <summary>
	/// Initializes a new instance of the <see cref="AIInstruction"/> class.
	/// </summary>
	/// <param name="Instruction">Instruction.</param>
	public AIInstruction(InstructionType Instruction)
	{
		// The class is Serializable, so Unity saves each PathNode's instruction list. A new node
		// starts with one MoveToNextNode.
		instruction = Instruction;
	}
}
