// Engine stand-in: marks a public field the editor would not show (no effect here).
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
