/*
 * Lists the DirectShow video input devices and, for each one that exposes both video proc amp and
 * camera control, sets exposure, brightness, gamma, colour enable and contrast, each with the
 * manual flag. Up to four optional command-line percentages, in the order brightness, gamma,
 * exposure and contrast, map linearly onto each property's reported range. A missing one falls
 * back to the range minimum. Each computed value except colour enable is printed before it is set.
 */
using System;
using DirectShowLib;

namespace SetVideoCaptureFilter
{
    sealed class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            int val = 0;
            int min = 0;
            int max = 0;
            // -1 marks a setting as not given, so passing -1 explicitly also selects the range
            // minimum.
            double exposure = -1;
            double brightness = -1;
            double contrast = -1;
            double gamma = -1;
            int steppingdelta;
            int defaultvalue;
            CameraControlFlags cameraFlags;
            VideoProcAmpFlags procAmpFlags;

            if (args.Length > 0) brightness = Convert.ToDouble(args[0]);
            if (args.Length > 1) gamma = Convert.ToDouble(args[1]);
            if (args.Length > 2) exposure = Convert.ToDouble(args[2]);
            if (args.Length > 3) contrast = Convert.ToDouble(args[3]);

            Guid iid = new Guid("56a86895-0ad4-11ce-b03a-0020af0ba770");
            DsDevice[] capDevices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            foreach (DsDevice device in capDevices)
            {
                object source = null;
                // The id is copied per device because BindToObject takes it by ref.
                Guid riid = iid;
                device.Mon.BindToObject(null, null, ref riid, out source);

                // Devices lacking either interface are skipped without any settings.
                if (!(source is IAMVideoProcAmp && source is IAMCameraControl)) continue;
                IAMVideoProcAmp videoProcAmp = (IAMVideoProcAmp)source;
                IAMCameraControl cameraControl = (IAMCameraControl)source;


                //get exposure
                cameraControl.GetRange(CameraControlProperty.Exposure, out min, out max, out steppingdelta, out defaultvalue, out cameraFlags);
                // Example: with range -13 to -1 and exposure 50, -13 + 0.5 * 12 = -7; checked
                // makes an overflowing max - min throw instead of wrapping.
                if (exposure != -1) val = Convert.ToInt32(min + exposure / 100 * checked(max - min));
                else val = min;
                Console.WriteLine(val);
                // Each setting is forced to manual, so the value holds, whatever flags
                // GetRange returned.
                cameraControl.Set(CameraControlProperty.Exposure, val, CameraControlFlags.Manual);


                // get brightness
                videoProcAmp.GetRange(VideoProcAmpProperty.Brightness, out min, out max, out steppingdelta, out defaultvalue, out procAmpFlags);
                if (brightness != -1) val = Convert.ToInt32(min + brightness / 100 * checked(max - min));
                else val = min;
                Console.WriteLine(val);
                videoProcAmp.Set(VideoProcAmpProperty.Brightness, val, VideoProcAmpFlags.Manual);

                // get gamma
                videoProcAmp.GetRange(VideoProcAmpProperty.Gamma, out min, out max, out steppingdelta, out defaultvalue, out procAmpFlags);
                if (gamma != -1) val = Convert.ToInt32(min + gamma / 100 * checked(max - min));
                else val = min;
                Console.WriteLine(val);

                videoProcAmp.Set(VideoProcAmpProperty.Gamma, val, VideoProcAmpFlags.Manual);

                // get color enable
                videoProcAmp.GetRange(VideoProcAmpProperty.ColorEnable, out min, out max, out steppingdelta, out defaultvalue, out procAmpFlags);
                // Colour enable takes no argument and is always set to its range minimum.
                videoProcAmp.Set(VideoProcAmpProperty.ColorEnable, min, VideoProcAmpFlags.Manual);

                // get contrast
                videoProcAmp.GetRange(VideoProcAmpProperty.Contrast, out min, out max, out steppingdelta, out defaultvalue, out procAmpFlags);
                if (contrast != -1) val = Convert.ToInt32(min + contrast / 100 * checked(max - min));
                else val = min;
                Console.WriteLine(val);
                videoProcAmp.Set(VideoProcAmpProperty.Contrast, val, VideoProcAmpFlags.Manual);

                // Reached only after all five properties are set.
                device.Dispose();
            }
        }
    }
}
