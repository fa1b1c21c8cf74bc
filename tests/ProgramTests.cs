/*
 * Runs the program's entry point in-process with standard output and standard error captured, then
 * checks the printed values and the stub cameras' Set log line by line.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SetVideoCaptureFilter.Tests
{
    // Runs the program's own Main against the two stand-in cameras of stubs/DirectShowLib.
    public class ProgramTests
    {
        static (string[] Out, string[] Err) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            // Each run installs fresh writers, so the captured lines hold only this run's output.
            Console.SetOut(output);
            Console.SetError(error);
            // DoNotWrapExceptions lets an exception thrown by Main, such as FormatException, reach
            // the caller as itself rather than inside a TargetInvocationException.
            Assembly.Load("SetVideoCaptureFilter").EntryPoint.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { args }, null);
            // RemoveEmptyEntries drops the empty piece after the final newline.
            return (output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries),
                    error.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void FourPercentagesSetEachCameraToItsShareOfEachRange()
        {
            var (output, error) = Run("30", "60", "90", "10");
            // For example camera 1's brightness: -64 + 0.3 * 128 = -25.6; camera 2's: 0.3 * 255 = 76.5, rounded to even.
            Assert.Equal(new[] { "-2", "-26", "329", "10", "-3", "76", "220", "10" }, output);
            Assert.Equal(new[]
            {
                "Camera 1: Exposure -2 Manual set", "Camera 1: Brightness -26 Manual set", "Camera 1: Gamma 329 Manual set",
                "Camera 1: ColorEnable 0 Manual set", "Camera 1: Contrast 10 Manual set",
                "Camera 2: Exposure -3 Manual set", "Camera 2: Brightness 76 Manual set", "Camera 2: Gamma 220 Manual set",
                "Camera 2: ColorEnable 0 Manual set", "Camera 2: Contrast 10 Manual set",
            }, error);
        }

        [Fact]
        public void OmittedAndMinusOneFallToTheMinimum()
        {
            // Both -1 and the three missing arguments give each range's minimum; for example,
            // camera 2 prints -11, 0, 100, 0.
            Assert.Equal(new[] { "-13", "-64", "72", "0", "-11", "0", "100", "0" }, Run("-1").Out);
        }

        [Fact]
        public void BadTextThrowsFormatException()
        {
            Assert.Throws<FormatException>(() => Run("abc"));
        }
    }
}
