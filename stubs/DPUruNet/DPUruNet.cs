// Stand-in for the fingerprint reader's SDK (namespace DPUruNet): a device that cannot be had here.
// One simulated reader. A "finger" is a file dropped into the folder `fingers` beside the program:
// each new file raises one capture whose Fid holds the file's bytes, then the file is removed.
// Only the members that the kiosk calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DPUruNet
{
    public static class Constants
    {
        public enum ResultCode
        {
            DP_SUCCESS,
            DP_DEVICE_FAILURE
        }

        public enum CaptureQuality
        {
            DP_QUALITY_GOOD,
            DP_QUALITY_CANCELED
        }

        public enum CapturePriority
        {
            DP_PRIORITY_COOPERATIVE
        }

        public enum CaptureProcessing
        {
            DP_IMG_PROC_DEFAULT
        }

        public enum ReaderStatuses
        {
            DP_STATUS_READY,
            DP_STATUS_BUSY,
            DP_STATUS_NEED_CALIBRATION
        }

        public static class Formats
        {
            public enum Fid
            {
                ANSI
            }

            public enum Fmd
            {
                ANSI
            }
        }
    }

    /// <summary>
    /// A captured image: here the bytes of the dropped file.
    /// </summary>
    public class Fid
    {
        public byte[] Bytes { get; private set; }

        public Fid(byte[] bytes)
        {
            Bytes = bytes;
        }

        public static string SerializeXml(Fid fid)
        {
            return new XElement("Fid", Convert.ToBase64String(fid.Bytes)).ToString(SaveOptions.DisableFormatting);
        }

        public static Fid DeserializeXml(string xml)
        {
            return new Fid(Convert.FromBase64String(XElement.Parse(xml).Value));
        }
    }

    /// <summary>
    /// A template made from a Fid.
    /// </summary>
    public class Fmd
    {
        public byte[] Bytes { get; private set; }

        public Fmd(byte[] bytes)
        {
            Bytes = bytes;
        }
    }

    public class DataResult<T>
    {
        public Constants.ResultCode ResultCode { get; set; }
        public T Data { get; set; }
    }

    public class CaptureResult
    {
        public Constants.ResultCode ResultCode { get; set; }
        public Constants.CaptureQuality Quality { get; set; }
        public Fid Data { get; set; }
    }

    public class CompareResult
    {
        public Constants.ResultCode ResultCode { get; set; }
        public int Score { get; set; }
    }

    public static class FeatureExtraction
    {
        public static DataResult<Fmd> CreateFmdFromFid(Fid fid, Constants.Formats.Fmd format)
        {
            return new DataResult<Fmd> { ResultCode = Constants.ResultCode.DP_SUCCESS, Data = new Fmd(fid.Bytes) };
        }
    }

    public static class Comparison
    {
        /// <summary>
        /// 0 for the same bytes, int.MaxValue otherwise.
        /// </summary>
        public static CompareResult Compare(Fmd first, int firstView, Fmd second, int secondView)
        {
            bool iguales = first.Bytes.SequenceEqual(second.Bytes);
            return new CompareResult { ResultCode = Constants.ResultCode.DP_SUCCESS, Score = iguales ? 0 : int.MaxValue };
        }
    }

    public class ReaderCollection : List<Reader>
    {
        public static ReaderCollection GetReaders()
        {
            return new ReaderCollection { new Reader() };
        }
    }

    public class Reader
    {
        public delegate void CaptureCallback(CaptureResult result);

        public event CaptureCallback On_Captured;

        public ReaderStatus Status { get; private set; }
        public ReaderCapabilities Capabilities { get; private set; }

        private Timer vigilante;

        public Reader()
        {
            Status = new ReaderStatus();
            Capabilities = new ReaderCapabilities();
        }

        public Constants.ResultCode Open(Constants.CapturePriority priority)
        {
            Directory.CreateDirectory(Carpeta());
            return Constants.ResultCode.DP_SUCCESS;
        }

        public Constants.ResultCode GetStatus()
        {
            Status.Status = Constants.ReaderStatuses.DP_STATUS_READY;
            return Constants.ResultCode.DP_SUCCESS;
        }

        public Constants.ResultCode Calibrate()
        {
            return Constants.ResultCode.DP_SUCCESS;
        }

        /// <summary>
        /// Starts watching the `fingers` folder; every file found there becomes one capture.
        /// </summary>
        public Constants.ResultCode CaptureAsync(Constants.Formats.Fid format, Constants.CaptureProcessing processing, int resolution)
        {
            if (vigilante == null)
            {
                vigilante = new Timer(Revisar, null, 300, Timeout.Infinite);
            }
            return Constants.ResultCode.DP_SUCCESS;
        }

        /// <summary>
        /// One capture at a time: the next look at the folder is scheduled after the handlers return.
        /// </summary>
        private void Revisar(object estado)
        {
            try
            {
                Capturar();
            }
            finally
            {
                vigilante.Change(300, Timeout.Infinite);
            }
        }

        private void Capturar()
        {
            foreach (string archivo in Directory.GetFiles(Carpeta()).OrderBy(f => f))
            {
                byte[] bytes;
                try
                {
                    bytes = File.ReadAllBytes(archivo);
                    File.Delete(archivo);
                }
                catch (IOException)
                {
                    continue;
                }
                var callback = On_Captured;
                if (callback != null)
                {
                    callback(new CaptureResult { ResultCode = Constants.ResultCode.DP_SUCCESS, Quality = Constants.CaptureQuality.DP_QUALITY_GOOD, Data = new Fid(bytes) });
                }
            }
        }

        private static string Carpeta()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fingers");
        }
    }

    public class ReaderStatus
    {
        public Constants.ReaderStatuses Status { get; set; }
    }

    public class ReaderCapabilities
    {
        public int[] Resolutions { get; private set; }

        public ReaderCapabilities()
        {
            Resolutions = new[] { 500 };
        }
    }
}
