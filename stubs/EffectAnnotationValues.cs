// Stand-in for a member of the XNA API that MonoGame lacks: XNA's EffectAnnotation had
// GetValueString() and GetValueSingle(); MonoGame reads no annotation values from a compiled
// effect, so an annotation here has nothing to give, and these readers say so.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public static class EffectAnnotationValues
    {
        public static string GetValueString(this EffectAnnotation annotation)
        {
            throw new NotSupportedException("MonoGame keeps no value for annotation " + annotation.Name);
        }

        public static float GetValueSingle(this EffectAnnotation annotation)
        {
            throw new NotSupportedException("MonoGame keeps no value for annotation " + annotation.Name);
        }
    }
}
