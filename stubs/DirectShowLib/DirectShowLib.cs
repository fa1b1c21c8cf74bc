// Stand-in for DirectShowLib, DirectShow's device list and the cameras, which exist only on Windows.
// It lists a filter with no controls, then two cameras; each Set is written to standard error.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public enum CameraControlProperty { Exposure = 4 }

    public enum VideoProcAmpProperty { Brightness = 0, Contrast = 1, Gamma = 5, ColorEnable = 6 }

    [Flags]
    public enum CameraControlFlags { Auto = 1, Manual = 2 }

    [Flags]
    public enum VideoProcAmpFlags { Auto = 1, Manual = 2 }

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
    }

    public interface IAMCameraControl
    {
        int GetRange(CameraControlProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out CameraControlFlags flags);
        int Set(CameraControlProperty property, int value, CameraControlFlags flags);
    }

    public interface IAMVideoProcAmp
    {
        int GetRange(VideoProcAmpProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out VideoProcAmpFlags flags);
        int Set(VideoProcAmpProperty property, int value, VideoProcAmpFlags flags);
    }

    public sealed class DsDevice : IDisposable
    {
        // A filter with no controls; per camera exposure, brightness, gamma, colour enable, contrast: min, max, stepping delta, default, caps flags.
        static readonly object[] filters =
        {
            new object(),
            new Camera("Camera 1", new[] { -13, -1, 1, -6, 3 }, new[] { -64, 64, 1, 0, 2 }, new[] { 72, 500, 1, 100, 2 }, new[] { 0, 1, 1, 1, 2 }, new[] { 0, 100, 1, 50, 3 }),
            new Camera("Camera 2", new[] { -11, -2, 1, -5, 3 }, new[] { 0, 255, 1, 128, 2 }, new[] { 100, 300, 10, 100, 2 }, new[] { 0, 1, 1, 1, 2 }, new[] { 0, 95, 5, 30, 3 }),
        };

        public Moniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            if (category != FilterCategory.VideoInputDevice) return new DsDevice[0];
            return Array.ConvertAll(filters, filter => new DsDevice { Mon = new Moniker(filter) });
        }

        /// <summary>
        /// The real DsDevice also releases the COM moniker before clearing Mon, while this stub
        /// only sets Mon to null.
        /// </summary>
        public void Dispose() => Mon = null;
    }

    public sealed class Moniker
    {
        readonly object filter;

        internal Moniker(object filter) => this.filter = filter;

        public void BindToObject(object bindContext, object monikerToLeft, ref Guid riid, out object result)
        {
            // Any other interface id throws E_NOINTERFACE here, while a real moniker can bind to
            // any interface the filter supports.
            if (riid != new Guid("56a86895-0ad4-11ce-b03a-0020af0ba770")) Marshal.ThrowExceptionForHR(unchecked((int)0x80004002)); // E_NOINTERFACE
            result = filter;
        }
    }

    sealed class Camera : IAMCameraControl, IAMVideoProcAmp
    {
        readonly string name;
        readonly Dictionary<Enum, int[]> ranges;

        public Camera(string name, int[] exposure, int[] brightness, int[] gamma, int[] colorEnable, int[] contrast)
        {
            this.name = name;
            ranges = new()
            {
                [CameraControlProperty.Exposure] = exposure,
                [VideoProcAmpProperty.Brightness] = brightness,
                [VideoProcAmpProperty.Gamma] = gamma,
                [VideoProcAmpProperty.ColorEnable] = colorEnable,
                [VideoProcAmpProperty.Contrast] = contrast,
            };
        }

        // Returns the caps flags.
        int GetRange(Enum property, out int min, out int max, out int steppingDelta, out int defaultValue)
        {
            // A property outside these five throws KeyNotFoundException here, where the real
            // interfaces report an unsupported property through the returned HRESULT.
            int[] range = ranges[property];
            min = range[0];
            max = range[1];
            steppingDelta = range[2];
            defaultValue = range[3];
            return range[4];
        }

        // A value outside the range is refused with E_INVALIDARG, as a driver does.
        int Set(Enum property, int value, Enum flags)
        {
            bool inRange = value >= ranges[property][0] && value <= ranges[property][1];
            Console.Error.WriteLine("{0}: {1} {2} {3} {4}", name, property, value, flags, inRange ? "set" : "refused");
            if (!inRange) return unchecked((int)0x80070057);
            return 0;
        }

        public int GetRange(CameraControlProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out CameraControlFlags flags)
        {
            flags = (CameraControlFlags)GetRange(property, out min, out max, out steppingDelta, out defaultValue);
            return 0;
        }

        public int GetRange(VideoProcAmpProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out VideoProcAmpFlags flags)
        {
            flags = (VideoProcAmpFlags)GetRange(property, out min, out max, out steppingDelta, out defaultValue);
            return 0;
        }

        public int Set(CameraControlProperty property, int value, CameraControlFlags flags) => Set((Enum)property, value, flags);

        public int Set(VideoProcAmpProperty property, int value, VideoProcAmpFlags flags) => Set((Enum)property, value, flags);
    }
}
