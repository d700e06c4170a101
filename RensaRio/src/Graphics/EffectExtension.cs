/*
 * Extension helpers over XNA effects: they find a parameter by name or by semantic and type, read
 * a parameter's value into a boxed object, write a boxed object into a parameter, and read UI
 * annotations with defaults. The name lookup falls back to the semantic search, which keeps only
 * parameters whose type falls in the same category as the requested type, as decided by
 * MatchTypeCategory. Among those it picks the one whose column count is nearest the requested
 * count. Reading picks the getter from the parameter's type and column count, while writing picks
 * the setter from the value's runtime type. No state is kept between calls; each method works only
 * on its arguments.
 */
namespace RensaRio.Graphics
{
    using System;
    using Microsoft.Xna.Framework.Graphics;
    
    public static class EffectExtension
    {
        /// <summary>
        /// Looks a parameter up by exact name first. If the name is null or empty, or no parameter
        /// has that name, it hands over to the semantic search and ignores the name from then on.
        /// </summary>
        public static EffectParameter FindFirstMatchingParameter(this Effect effect, string name, string semantic, 
            EffectParameterType type, int count)
        {
            // A null effect yields null here, before either lookup is tried.
            if (effect == null)
                return null;

            if (!String.IsNullOrEmpty(name) && effect.Parameters[name] != null)
                return effect.Parameters[name];

            return FindFirstMatchingParameter(effect, semantic, type, count);
        }

        /// <summary>
        /// Returns null for a null or empty semantic. Otherwise it scans every parameter and keeps
        /// the best candidate seen so far. A candidate needs an equal semantic, ignoring case under
        /// the invariant culture, and the same type category as the requested type. When several
        /// qualify, a texture keeps the first one found and other types keep the one whose column
        /// count is closest to count. Asking for Void always yields null, because only Void
        /// parameters pass the category check and the switch never selects them.
        /// </summary>
        public static EffectParameter FindFirstMatchingParameter(this Effect effect, string semantic,
            EffectParameterType type, int count)
        {
            if (String.IsNullOrEmpty(semantic))
                return null;

            EffectParameter exactMatchTypeCategory = null;

            foreach (EffectParameter parameter in effect.Parameters)
            {
                // A parameter with a null semantic compares unequal to the non-empty semantic and
                // is skipped.
                if (String.Compare(semantic, parameter.Semantic, StringComparison.InvariantCultureIgnoreCase) != 0)
                    continue;

                if (!MatchTypeCategory(parameter, type))
                    continue;

                switch (parameter.ParameterType)
                {
                    // Categories
                    case EffectParameterType.Texture:
                    case EffectParameterType.Texture1D:
                    case EffectParameterType.Texture2D:
                    case EffectParameterType.Texture3D:
                    case EffectParameterType.TextureCube:
                        // Textures are not ranked by column count, so the first matching texture
                        // parameter in declaration order wins.
                        if (exactMatchTypeCategory == null)
                            exactMatchTypeCategory = parameter;
                        break;

                    case EffectParameterType.Void:
                        break;

                    // Type category with compatible column count
                    default:
                        if (exactMatchTypeCategory == null)
                        {
                            exactMatchTypeCategory = parameter;
                            break;
                        }

                        // Only a strictly smaller distance replaces the current pick, so ties keep
                        // the earlier parameter. For example, with count 3 and candidates with 4,
                        // then 2, then 3 columns: 4 is kept (distance 1), 2 ties and is ignored,
                        // and 3 (distance 0) replaces it.
                        if (Math.Abs((parameter.ColumnCount - count)) < Math.Abs(exactMatchTypeCategory.ColumnCount - count))
                        {
                            exactMatchTypeCategory = parameter;
                            break;
                        }

                        break;
                }
            }

            return exactMatchTypeCategory;
        }

        /// <summary>
        /// Maps both types to a category number (texture 1, void 2, everything else 3) and
        /// subtracts one from the other. The result is zero only when the categories agree. For
        /// example, Texture2D against TextureCube gives 1 - 1 = 0, which matches, and Single
        /// against Texture2D gives 3 - 1 = 2, which does not. Bool, Int32, Single and String all
        /// land in category 3, so they match one another.
        /// </summary>
        public static bool MatchTypeCategory(EffectParameter parameter, EffectParameterType type)
        {
            int parameterCategory = 0;

            switch (parameter.ParameterType)
            {
                case EffectParameterType.Texture:
                case EffectParameterType.Texture1D:
                case EffectParameterType.Texture2D:
                case EffectParameterType.Texture3D:
                case EffectParameterType.TextureCube:
                    parameterCategory = 1;
                    break;

                case EffectParameterType.Void:
                    parameterCategory = 2;
                    break;

                default:
                    parameterCategory = 3;
                    break;
            }

            switch (type)
            {
                case EffectParameterType.Texture:
                case EffectParameterType.Texture1D:
                case EffectParameterType.Texture2D:
                case EffectParameterType.Texture3D:
                case EffectParameterType.TextureCube:
                    parameterCategory -= 1;
                    break;

                case EffectParameterType.Void:
                    parameterCategory -= 2;
                    break;

                default:
                    parameterCategory -= 3;
                    break;
            }

            return parameterCategory == 0;
        }

        /// <summary>
        /// Returns true with a boxed value for Bool, Int32, Single, String and all texture types,
        /// and false with a null value for any other type. Bool and Int32 yield a scalar for one
        /// column and an array of ColumnCount elements otherwise.
        /// </summary>
        public static bool TryToGetParameter(this EffectParameter parameter, out object value)
        {
            try
            {
                Texture texture = null;

                switch (parameter.ParameterType)
                {
                    case EffectParameterType.Bool:
                        if (parameter.ColumnCount == 1)
                            value = parameter.GetValueBoolean();
                        else
                            value = parameter.GetValueBooleanArray(parameter.ColumnCount);

                        return true;

                    case EffectParameterType.Int32:
                        if (parameter.ColumnCount == 1)
                            value = parameter.GetValueInt32();
                        else
                            value = parameter.GetValueInt32Array(parameter.ColumnCount);

                        return true;

                    case EffectParameterType.Single:
                        // Single is shaped by column count: 1 gives a float, 2 to 4 give Vector2
                        // to Vector4, and any other count gives a float array with that many
                        // elements.
                        switch (parameter.ColumnCount)
                        {
                            case 1:
                                value = parameter.GetValueSingle();
                                return true;
                            case 2:
                                value = parameter.GetValueVector2();
                                return true;
                            case 3:
                                value = parameter.GetValueVector3();
                                return true;
                            case 4:
                                value = parameter.GetValueVector4();
                                return true;
                            default:
                                value = parameter.GetValueSingleArray(parameter.ColumnCount);
                                return true;
                        }

                    case EffectParameterType.String:
                        value = parameter.GetValueString();
                        return true;

                    // Texture, Texture1D and Texture2D are all read through the 2D getter. The
                    // result is the texture's Name, or an empty string when no texture is bound;
                    // either way the call reports success.
                    case EffectParameterType.Texture:
                    case EffectParameterType.Texture1D:
                    case EffectParameterType.Texture2D:
                        texture = parameter.GetValueTexture2D();
                        if (texture != null)
                            value = texture.Name;
                        else
                        {
                            value = String.Empty;
                            return true;
                        }
                        return true;

                    case EffectParameterType.Texture3D:
                        texture = parameter.GetValueTexture3D();
                        if (texture != null)
                            value = texture.Name;
                        else
                        {
                            value = String.Empty;
                            return true;
                        }
                        return true;

                    case EffectParameterType.TextureCube:
                        texture = parameter.GetValueTextureCube();
                        if (texture != null)
                            value = texture.Name;
                        else
                        {
                            value = String.Empty;
                            return true;
                        }
                        return true;

                    // Void and any type not listed above report failure.
                    default:
                        value = null;
                        return false;
                }
            }
            catch (Exception)
            {
                // Any exception thrown by a getter is swallowed and reported as failure with a
                // null value.
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Value must not be null, because GetType runs before the try block. Dispatch uses exact
        /// type equality, so a subclass is recognised only by the Texture check at the end.
        /// </summary>
        public static bool TryToSetParameter(this EffectParameter parameter, Object value)
        {
            Type type = value.GetType();

            try
            {
                if (type == typeof(Int32[]))
                {
                    Int32[] intValues = (Int32[])value;
                    // Array.Resize builds a new array when the length differs, so the caller's
                    // array is left unchanged. It pads with zeros or truncates to the parameter's
                    // column count. For example, {1, 2} against 4 columns becomes {1, 2, 0, 0}.
                    Array.Resize(ref intValues, parameter.ColumnCount);
                    parameter.SetColumns(intValues);
                    return true;
                }

                if (type == typeof(Boolean[]))
                {
                    Boolean[] boolValues = (Boolean[])value;
                    Array.Resize(ref boolValues, parameter.ColumnCount);
                    parameter.SetColumns(boolValues);
                    return true;
                }

                if (type == typeof(Single[]))
                {
                    Single[] singleValues = (Single[])value;
                    Array.Resize(ref singleValues, parameter.ColumnCount);
                    parameter.SetColumns(singleValues);
                    return true;
                }

                // Vector and matrix arrays go to SetValue as they are, with no resizing to the
                // column count.
                if (type == typeof(Microsoft.Xna.Framework.Vector2[]))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector2[])value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Vector3[]))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector3[])value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Vector4[]))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector4[])value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Matrix[]))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Matrix[])value);
                    return true;
                }

                if (type == typeof(Int32))
                {
                    parameter.SetValue((Int32)value);
                    return true;
                }

                if (type == typeof(Boolean))
                {
                    parameter.SetValue((Boolean)value);
                    return true;
                }

                if (type == typeof(Single))
                {
                    parameter.SetValue((Single)value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Vector2))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector2)value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Vector3))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector3)value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Vector4))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Vector4)value);
                    return true;
                }

                if (type == typeof(Microsoft.Xna.Framework.Matrix))
                {
                    parameter.SetValue((Microsoft.Xna.Framework.Matrix)value);
                    return true;
                }

                if (type == typeof(String))
                {
                    parameter.SetValue((String)value);
                    return true;
                }

                // Any Texture subclass passes this check and is set through the Texture overload.
                Texture texture = value as Texture;

                if (texture != null)
                {
                    parameter.SetValue(texture);
                    return true;
                }
                
                // An unsupported runtime type leaves the parameter untouched and reports failure.
                return false;
            }
            catch (InvalidCastException)
            {
                // Only InvalidCastException becomes false; any other exception from a setter
                // reaches the caller.
                return false;
            }
        }

        /// <summary>
        /// Returns false when the effect has no parameter of that name; otherwise the result comes
        /// from the typed overload.
        /// </summary>
        public static bool TryToSetParameter(this Effect effect, string parameterName, object value)
        {
            EffectParameter parameter = effect.Parameters[parameterName];

            if (parameter != null)
                return TryToSetParameter(parameter, value);

            return false;
        }

        /// <summary>
        /// The first annotation whose name matches UIName, ignoring case, gives the label. Without
        /// one, the label falls back to the parameter's own name.
        /// </summary>
        public static string UIName(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIName", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueString();
            }

            return parameter.Name;
        }
        
        /// <summary>
        /// Falls back to the parameter name too, not to an empty string, so a missing description
        /// reads the same as the default name.
        /// </summary>
        public static string UIDescription(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIDescription", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueString();
            }

            return parameter.Name;
        }

        /// <summary>
        /// An annotation wins if present. Otherwise the category comes from the parameter type:
        /// numeric and bool types give Scalar, string gives String, void gives Void, every texture
        /// kind gives Texture, and anything else gives None.
        /// </summary>
        public static string UICategory(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UICategory", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueString();
            }

            switch (parameter.ParameterType)
            {
                case EffectParameterType.Bool:
                case EffectParameterType.Int32:
                case EffectParameterType.Single:
                    return "Scalar";
                case EffectParameterType.String:
                    return "String";
                case EffectParameterType.Void:
                    return "Void";
                case EffectParameterType.Texture:
                case EffectParameterType.Texture1D:
                case EffectParameterType.Texture2D:
                case EffectParameterType.Texture3D:
                case EffectParameterType.TextureCube:
                    return "Texture";
            }

            return "None";
        }

        /// <summary>
        /// Returns the string None when no UIWidget annotation exists.
        /// </summary>
        public static string UIWidget(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIWidget", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueString();
            }

            return "None";
        }

        /// <summary>
        /// Each numeric UI lookup reads the first matching annotation as a single. Without
        /// annotations the defaults give a range of 0 to 100 in steps of 0.1.
        /// </summary>
        public static float UIMin(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIMin", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueSingle();
            }

            return 0.0f;
        }

        /// <summary>
        /// The default maximum is 100 when no UIMax annotation is present.
        /// </summary>
        public static float UIMax(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIMax", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueSingle();
            }

            return 100.0f;
        }

        /// <summary>
        /// The default step is 0.1 when no UIStep annotation is present.
        /// </summary>
        public static float UIStep(this EffectParameter parameter)
        {
            foreach (EffectAnnotation annotation in parameter.Annotations)
            {
                if (String.Compare(annotation.Name, "UIStep", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return annotation.GetValueSingle();
            }

            return 0.1f;
        }
    }
}
