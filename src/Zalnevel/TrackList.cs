/*
 * Loads one file of tracks for a ball type and wheel speed pair, either from the cached game asset
 * bundle or from a file under the project's data folder. Both routes go through ReadFromStream. It
 * reads a header of start ball point and start wheel speed, then a count, then that many tracks in
 * Track's binary layout. A read failure logs the exception and replaces Tracks with an empty list,
 * dropping any tracks read before the failure.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Zalnevel
{
    public class TrackList
    {
        /// <summary>
        /// Tracks starts empty, and reading appends to it.
        /// </summary>
        public TrackList(BallType _Ball, WheelSpeed _WheelSpeed)
        {
            Ball = _Ball;
            WheelSpeed = _WheelSpeed;
            Tracks = new List<Track>();
        }

        public Vector3 StartBallPoint { get; set; }
        public float StartWheelSpeed { get; set; }

        private BallType Ball { get; set; }
        private WheelSpeed WheelSpeed { get; set; }

        public List<Track> Tracks { get; private set; }

        public void ReadFromAsset()
        {
            // The bundle must already be in the asset cache. The list is looked up in it by the
            // name from GetListFileName, which has no extension.
            string bundleName = Tools.HNSingleton<ResourceCacheManager>.Instance.GetGameResourceBundleName(0);
            AssetsManager.AssetInfo asset = AssetsManager.AssetManager.Instance.GetAssetFromCache(bundleName);
            AssetBundle res = asset.Bundle;
            string listName = GetListFileName(Ball, WheelSpeed);

            TextAsset reader = res.LoadAsset<TextAsset>(listName);
            if (reader != null)
            {

                try
                {
                    // The asset's bytes are wrapped in a memory stream so the layout can be read
                    // in order.
                    using (BinaryReader binreader = new BinaryReader(new MemoryStream(reader.bytes)))
                    {
                        ReadFromStream(binreader);
                    }
                }
                catch (Exception _e)
                {
                    Tracks = new List<Track>();
                    Debug.LogException(_e);
                }
            }
            else
            {
                Debug.LogError("Couldn't load reader: " + listName);
            }
        }

        public void ReadFromLocalFile()
        {
            string path = Application.dataPath;
            string fileName =  GetListFileName(this.Ball,this.WheelSpeed) + ".bytes";
            // For B18 and FAST this gives
            // ZResources/41000206_Zalnevel/Resources/Tracks/RouletteR38B18FAST.bytes under
            // Application.dataPath.
            var path_filename = Path.Combine(Path.Combine(path, "ZResources/41000206_Zalnevel/Resources/Tracks"), fileName);

            Debug.Log("读取路径:" + path_filename);

            try
            {
                using (BinaryReader binreader = new BinaryReader(File.Open(path_filename, FileMode.Open)))
                {
                    ReadFromStream(binreader);
                }
            }
            catch (Exception _e)
            {
                Tracks = new List<Track>();
                Debug.LogException(_e);
            }
        }

        private void ReadFromStream(BinaryReader reader)
        {
            // Arguments are read left to right, giving x, y, z in file order.
            this.StartBallPoint = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            Debug.Log("StartBallPoint:" + this.StartBallPoint);

            this.StartWheelSpeed = reader.ReadSingle();
            Debug.Log("StartWheelSpeed:" + this.StartWheelSpeed);

            // Number of tracks that follow; zero leaves Tracks unchanged.
            int c = reader.ReadInt32();

            for (int i = 0; i < c; i++)
            {
                try
                {
                    // A failed track ends the read, since the tracks after it cannot be located
                    // in the stream. The logged count is the header value,
                    // not the number loaded.
                    Track track = new Track(reader);
                    this.Tracks.Add(track);
                }
                catch (Exception _e)
                {
                    Debug.LogException(_e);
                    throw;
                }
            }

            Debug.Log("Load " + c + " tracks");
        }

        public void Add(Track _Track)
        {
            Tracks.Add(_Track);
        }

        /// <summary>
        /// Example: B21 with SLOW gives RouletteR38B21SLOW; a value with no case contributes an
        /// empty part.
        /// </summary>
        public static string GetListFileName(BallType _Ball, WheelSpeed _WheelSpeed)
        {
            return string.Format("RouletteR38{0}{1}", GetPartNameByBall(_Ball), GetPartNameByWheelSpeed(_WheelSpeed));
        }

        public static string GetPartNameByBall(BallType _Ball)
        {
            switch (_Ball)
            {
                case BallType.B18:
                    return "B18";
                case BallType.B21:
                    return "B21";

            }
            return string.Empty;
        }

        public static string GetPartNameByWheelSpeed(WheelSpeed _Wheel)
        {
            switch (_Wheel)
            {
                case WheelSpeed.FAST:
                    return "FAST";
                case WheelSpeed.SLOW:
                    return "SLOW";
            }
            return string.Empty;
        }
    }
}
