/*
 * Keeps every track of both ball types and both wheel speeds in one list. The list is loaded once
 * when the singleton is built and sorted by playable duration. GetTrack picks deterministically
 * from a duration window using a number supplied by the caller. GetTrackByZoneIndex picks at
 * random among tracks that end in a given win zone and fit the spin time. Both methods write
 * FreeSpinDuration onto the shared TrackDesc objects, as the time left over after the animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace Zalnevel
{
    public class TrackListStore : Tools.HNSingleton<TrackListStore>
    {
        /// <summary>
        /// Sorted ascending by AnimationDuration after construction, and GetTrack's window search
        /// depends on that order.
        /// </summary>
        private List<TrackDesc> m_Tracks = new List<TrackDesc>();

        public TrackListStore()
        {
            //初始化两种球的轨道数据
            Init(BallType.B18);
            Init(BallType.B21);
            // Sorting after all four lists are added lets GetTrack stop at the first track at or
            // above its upper bound.
            m_Tracks.Sort((a, b) => a.Track.AnimationDuration.CompareTo(b.Track.AnimationDuration));
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_Ball"></param>
        private void Init(BallType _Ball)
        {
            // A list whose read fails or whose asset is missing stays empty and adds no
            // descriptors.
            TrackList fastList = new TrackList(_Ball, WheelSpeed.FAST);
            fastList.ReadFromAsset();

            TrackList slowList = new TrackList(_Ball, WheelSpeed.SLOW);
            slowList.ReadFromAsset();

            //Fast
            for (int i=0; i < fastList.Tracks.Count; i++)
            {
                Track track = fastList.Tracks[i];
                // FreeSpinDuration is left at 0 until the track is picked.
                m_Tracks.Add(new TrackDesc()
                {
                    WheelSpeed = WheelSpeed.FAST,
                    Track = track,
                    WheelStartSpeed = fastList.StartWheelSpeed,
                    BallType = _Ball,
                });
            }
            //Slow
            for (int i = 0; i < slowList.Tracks.Count; i++)
            {
                Track track = slowList.Tracks[i];                
                m_Tracks.Add(new TrackDesc(){
                    WheelSpeed = WheelSpeed.SLOW, 
                    Track = track, 
                    WheelStartSpeed = slowList.StartWheelSpeed,
                    BallType = _Ball,
                });
            }
        }

        /// <summary>
        /// _Min and _Max are milliseconds, compared with durations in seconds. The -1 defaults, or
        /// any negative minimum or non-positive maximum, skip the window and take m_Tracks[_Magic %
        /// Count] with FreeSpinDuration 0, or null when the store is empty.
        /// </summary>
        public TrackDesc GetTrack(int _Magic, float _Min = -1.0f, float _Max = -1.0f)
        {
            _Min /= 1000.0f;
            _Max /= 1000.0f;

            int firstResultIndex = -1;
            int lastResultIndex = -1;
            int trackIndex = 0;

            if (_Min < 0.0f || _Max <= 0.0f)
            {
                var randomTrack = m_Tracks.Count != 0 ? m_Tracks[_Magic % m_Tracks.Count] : null;
                if (randomTrack != null)
                {
                    randomTrack.FreeSpinDuration = 0.0f;
                }
                return randomTrack;
            }

            // Walks the sorted list. firstResultIndex is the first duration in [min, max). The
            // loop stops at the first duration at or above max, and lastResultIndex is the index
            // just before it, so every index between the two lies inside the window.
            foreach (TrackDesc track in m_Tracks)
            {
                if (firstResultIndex == -1 && track.Track.AnimationDuration >= _Min && track.Track.AnimationDuration < _Max)
                {
                    firstResultIndex = trackIndex;
                }

                if (track.Track.AnimationDuration >= _Max)
                {
                    break;
                }

                lastResultIndex = trackIndex;

                trackIndex++;
            }

            // No track lies inside the window, so the call logs and falls back to the modulo pick.
            if (firstResultIndex == -1 || lastResultIndex == -1)
            {
                HNLogger.LogError(string.Format("Couldn't find track, magic: {0}, min: {1}, max: {2}", _Magic, _Min, _Max), null);
                var randomTrackNew = m_Tracks.Count != 0 ? m_Tracks[_Magic % m_Tracks.Count] : null;
                if (randomTrackNew != null)
                {
                    randomTrackNew.FreeSpinDuration = 0.0f;
                }
                return randomTrackNew;
            }

            // Example: durations 3.0, 4.2, 4.8 and 5.5 with 4000 and 5000 ms give first 1 and last
            // 2. _Magic 7 picks index 1 + 7 % 2 = 2 (4.8 s), leaving a FreeSpinDuration of 0.2.
            var resultTrack = m_Tracks[firstResultIndex + (_Magic % (lastResultIndex - firstResultIndex + 1))];
            resultTrack.FreeSpinDuration = _Max - resultTrack.Track.AnimationDuration;
            return resultTrack;
        }

        /// <summary>
        /// 获取指定区间的轨道!
        /// </summary>
        /// <param name="ZoneIndex"></param>
        /// <returns></returns>
        public TrackDesc GetTrackByZoneIndex(int ZoneIndex)
        {
            //1 先筛出所有满足条件的轨道
            List<TrackDesc> trackList = GetTrackList(ZoneIndex);
            //2 随机一个
            if (trackList == null || trackList.Count < 1)
            {
                HNLogger.Log("没有找到开奖路径 WinZoneIndex:" + ZoneIndex, typeof(TrackListStore).Name, "GetTrackByCellType");
                return null;
            }
            //随机一个
            int index = UnityEngine.Random.Range(0, trackList.Count);
            return trackList[index];
        }

        /// <summary>
        /// Keeps tracks whose WinZone matches and whose AnimationDuration is at most
        /// GameLogicTable's SpinDuration. It sets FreeSpinDuration on every match, not only the one
        /// later picked. Example: a SpinDuration of 6 and a 4.5 s track give 1.5.
        /// </summary>
        private List<TrackDesc> GetTrackList(int winZone)
        {
            List<TrackDesc> tracks = new List<TrackDesc>();
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackDesc trackDesc = m_Tracks[i];
                Track trackInfo = trackDesc.Track;

                int tempWinZone = trackInfo.WinZone;
                float Duration = trackInfo.AnimationDuration;
                if (winZone == tempWinZone && Duration <= GameLogicTable.Instance.SpinDuration)
                {
                    trackDesc.FreeSpinDuration = GameLogicTable.Instance.SpinDuration - Duration;
                    tracks.Add(trackDesc);
                }           
            }
            return tracks;
        }

        /// <summary>
        /// 为了便于调试
        /// </summary>
        private static int CompareTracks(TrackDesc _Track1, TrackDesc _Track2)
        {
            return _Track1.Track.WinZone >= _Track2.Track.WinZone ? 1: -1;
        }

        private void PrintTrackStoreInfo()
        {
            // Sorting by WinZone in place replaces the duration order that GetTrack relies on.
            m_Tracks.Sort(CompareTracks);
            StringBuilder builder = new StringBuilder();
            builder.AppendLine();
            builder.AppendLine("所有路径信息列表:");
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackDesc trackDesc = m_Tracks[i];
                builder.AppendLine(trackDesc.ToString());
            }
            HNLogger.Log(builder.ToString(), typeof(TrackListStore).Name, "PrintTrackStoreInfo");
        }
    }
}
