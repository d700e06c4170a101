/*
 * Tests the converter that writes values as space-separated text and parses them back, and the
 * script engine that runs one command per line with typed arguments, global variables and the
 * built-in commands and help. Most conversions are checked as round trips, and errors are checked
 * by exception type and message.
 */
using System;
using Microsoft.Xna.Framework;
using RensaRio.Text;
using RensaRio.Utilities;
using Xunit;

namespace RensaRio.Tests.Core
{
    public class TextAndScriptTests
    {
        [Fact]
        public void ArraysRoundTripAndReadTextWithExtraSpaces()
        {
            // Every element is followed by one space, the last one included.
            Assert.Equal("1 2 3 ", XmlStringConverter.ToString(new[] { 1, 2, 3 }));
            // Parsing splits on any run of whitespace, so tabs, newlines and extra spaces all act
            // as separators.
            Assert.Equal(new[] { 1, 2, 3 }, XmlStringConverter.ToInt32Array("  1 \t 2\n3  "));
            Assert.Equal(new[] { true, false }, XmlStringConverter.ToBooleanArray(XmlStringConverter.ToString(new[] { true, false })));
            Assert.Equal(new[] { 1.5, -2 }, XmlStringConverter.ToDoubleArray("1.5  -2 "));
            // Null input gives null, and an empty array written out parses back as empty.
            Assert.Null(XmlStringConverter.ToSingleArray(null));
            Assert.Empty(XmlStringConverter.ToInt32Array(XmlStringConverter.ToString(new int[0])));
            // A char array keeps even its space and tab elements through a round trip.
            Assert.Equal(new[] { 'a', ' ', '\t', 'b' }, XmlStringConverter.ToCharArray(XmlStringConverter.ToString(new[] { 'a', ' ', '\t', 'b' })));
            // A value that is not a number among the items throws FormatException.
            Assert.Throws<FormatException>(() => XmlStringConverter.ToInt32Array("1 x"));
        }

        [Fact]
        public void XnaTypesRoundTrip()
        {
            Vector2[] vectors = { new Vector2(1, 2), new Vector2(3, 4) };
            Assert.Equal(vectors, XmlStringConverter.ToVector2Array(XmlStringConverter.ToString(vectors)));
            Assert.Equal(new Vector3(1, 2, 3), XmlStringConverter.ToVector3(" 1 2  3 "));
            Assert.Equal(new Vector4[] { new Vector4(1, 2, 3, 4) }, XmlStringConverter.ToVector4Array("1 2 3 4"));
            Assert.Equal(new Quaternion(1, 2, 3, 4), XmlStringConverter.ToQuaternion(XmlStringConverter.ToString(new Quaternion(1, 2, 3, 4))));
            Assert.Equal(new Rectangle(1, 2, 30, 40), XmlStringConverter.ToRectangle(XmlStringConverter.ToString(new Rectangle(1, 2, 30, 40))));
            Matrix m = Matrix.CreateTranslation(1, 2, 3) * Matrix.CreateScale(2);
            Assert.Equal(m, XmlStringConverter.ToMatrix(XmlStringConverter.ToString(m)));
            Assert.Equal(Color.Red, XmlStringConverter.ToColor(XmlStringConverter.ToString(Color.Red)));
            // Colour components are read as floats from 0 to 1, so "0 0 1" becomes (0, 0, 255); a
            // string with only two components is refused.
            Assert.Equal(new Color(0, 0, 255), XmlStringConverter.ToColor("0 0 1"));
            // A component count that does not fit the target type throws ArgumentException.
            Assert.Throws<ArgumentException>(() => XmlStringConverter.ToVector2("1 2 3"));
            Assert.Throws<ArgumentException>(() => XmlStringConverter.ToColor("1 1"));
        }

        [Fact]
        public void ToObjectAndObjectToStringFollowTheType()
        {
            // ToObject picks the conversion from the target type, trimming spaces around numbers
            // and passing strings through unchanged.
            Assert.Equal(7L, XmlStringConverter.ToObject(" 7 ", typeof(long)));
            Assert.Equal(new Vector2(1, 2), XmlStringConverter.ToObject("1 2", typeof(Vector2)));
            Assert.Equal("text", XmlStringConverter.ToObject("text", typeof(string)));
            Assert.Equal("1 2 ", XmlStringConverter.ObjectToString(new uint[] { 1, 2 }));
            Assert.Equal("true", XmlStringConverter.ObjectToString(true));
            // Types with no conversion, such as byte, throw NotImplementedException in both
            // directions.
            Assert.Throws<NotImplementedException>(() => XmlStringConverter.ToObject("1", typeof(byte)));
            Assert.Throws<NotImplementedException>(() => XmlStringConverter.ObjectToString(new byte[1]));
        }

        public class Calculator
        {
            /// <summary>
            /// The attribute makes the method available to the engine under the name scale,
            /// together with the text that help shows.
            /// </summary>
            [ScriptFunction(Name = "scale", Description = "Scales a vector", Example = "scale 2 '1 2'")]
            public Vector2 Scale(float factor, Vector2 vector)
            {
                return vector * factor;
            }
        }

        [Fact]
        public void ScriptEngineListsAndExplainsItsCommands()
        {
            ScriptEngine engine = new ScriptEngine();
            // A new engine has only its two built-ins, commands and help, and commands lists their
            // signatures and a count.
            string list = (string)engine.RunScript("commands");
            Assert.Contains("= commands", list);
            Assert.Contains("String help(String commandName)", list);
            Assert.Contains("2 commands available.", list);

            string help = (string)engine.RunScript("help 'help'");
            Assert.Contains("Description: Shows help for a command", help);
            Assert.Contains("Example: help 'help'", help);
            Assert.StartsWith("No help found for command 'nothing'", (string)engine.RunScript("help 'nothing'"));
        }

        [Fact]
        public void ScriptEngineCallsRegisteredFunctionsWithTypedArgumentsAndVariables()
        {
            ScriptEngine engine = new ScriptEngine();
            engine.RegisterCommands(new Calculator());
            // Globals are named values that script arguments can refer to by name.
            engine.Globals.SetValue(new Scriptable("factor", 3f));
            engine.Globals.SetValue(new Scriptable("point", new Vector2(1, 2)));

            // Arguments can be variables or literals, each converted to the parameter's type: a
            // negative float is accepted, but ".5" without a leading digit is not.
            Assert.Equal(new Vector2(3, 6), engine.RunScript("scale factor point"));
            Assert.Equal(new Vector2(0.5f, 1), engine.RunScript("scale 0.5 point"));
            Assert.Equal(new Vector2(-2, -4), engine.RunScript("scale -2 point"));
            Assert.Throws<ScriptException>(() => engine.RunScript("scale .5 point"));
            // A script runs line by line and returns the result of its last line; a line holding
            // only a variable gives that variable's value as text, here "3".
            Assert.Equal("3", engine.RunScript("help 'scale'\nfactor"));
            // Windows line breaks and empty lines are skipped, and the result of the last command
            // is returned.
            Assert.Equal(new Vector2(2, 4), engine.RunScript("scale 1 point\r\n\nscale 2 point\n"));
            // Registering the same command name twice throws.
            Assert.Throws<ArgumentException>(() => engine.RegisterCommands(new Calculator()));
        }

        [Fact]
        public void ScriptEngineReportsUnknownNamesAndBadArguments()
        {
            ScriptEngine engine = new ScriptEngine();
            engine.RegisterCommands(new Calculator());

            ScriptException unknown = Assert.Throws<ScriptException>(() => engine.RunScript("nothing 1"));
            // Unknown names and failed conversions both raise ScriptException; a failed conversion
            // keeps the FormatException as its inner exception, and an empty script is also an
            // error.
            Assert.Equal("No variable or method exists with name 'nothing'", unknown.Message);
            ScriptException bad = Assert.Throws<ScriptException>(() => engine.RunScript("scale many 1"));
            Assert.Equal("Unable to convert 'many' to 'System.Single'", bad.Message);
            Assert.IsType<FormatException>(bad.InnerException);
            Assert.Throws<ScriptException>(() => engine.RunScript(""));
        }
    }
}
