/*
 * Two-member enum under MsgPack.Compiler, implicitly numbered: Local is 0 and Arg is 1.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;

namespace MsgPack.Compiler
{
	public enum VariableType
	{
		Local,
		Arg
	}
}
