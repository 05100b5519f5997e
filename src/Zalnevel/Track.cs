/*
 * Stores a recorded roulette spin as two keyframe lists, ball positions with sounds and volumes
 * and wheel angles, and samples them at any time for playback. Callers pass times counted from the
 * TrackEdit start key; the samplers shift them by that key's time, and most treat the end key as
 * the finish. A track is read and written in a binary layout with an optional version header.
 * Optimize resamples both lists to fixed 1/60 s frames, so lookups switch from a linear search to
 * direct indexing. TrackDesc pairs a track with the wheel-speed setting, starting wheel speed and
 * ball type it was loaded for.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalnevel
{
    /// <summary>
    /// One ball keyframe: its time in seconds, the ball position, and the sound type and volume
    /// reported by the sound queries.
    /// </summary>
    public struct BallAnimKey
    {
        public BallAnimKey(float _Time, Vector3 _Position, BallSoundType _Sound, float _Volume)
        {
            Time = _Time;
            Position = _Position;
            Sound = _Sound;
            Volume = _Volume;
        }

        public float Time;
        public Vector3 Position;
        public BallSoundType Sound;
        public float Volume;
    }

    public class Track
    {
        /// <summary> 数据版本 </summary>
        private int Track_Data_Verstion = 3;

        /// <summary> 支持Track数据看版本 </summary>
        private int[] Track_Version_Support_Signature = new int[] { 2, 38, 38 };

        /// <summary>
        /// Frame index whose volume ApproximateBallVolume last returned in optimized mode; -1 means
        /// none yet, so the first call can report any frame.
        /// </summary>
        private int m_LastVolumeFrame = -1;
        
        /// <summary>
        /// Starts with empty lists and a 0..0 edit range; the keys must be filled before any
        /// sampler runs, since every sampler indexes the lists.
        /// </summary>
        public Track()
        {
            BallKeys = new List<BallAnimKey>();
            WheelKeys = new List<WheelAnimKey>();
            TrackEdit = new TrackEdit(0, 0);
        }
		
        /// <summary>
        /// Reads one track from a reader positioned at its first byte and leaves the reader at the
        /// end of it, so several tracks can be read back to back.
        /// </summary>
        public Track(BinaryReader _reader) : this()
        {
            LoadFromFile(_reader);
        }
        
        /// <summary>
        /// Fixed sample rate used both when resampling and when turning a time into a key index.
        /// </summary>
        public float FPS { get { return 60; } }

        public int WinZone { get; set; }
        public List<BallAnimKey> BallKeys { get; set; }
        public List<WheelAnimKey> WheelKeys { get; set; }
        public float LastWheelSpeed { get; set; }
        public bool Optimized { get; private set; }

        public TrackEdit TrackEdit { get; private set; }

        /// <summary>
        /// Both lists are indexed with the same edit key numbers, so each needs at least EndKey+1
        /// entries. Example: ball and wheel end times of 5.0 and 4.8 with both start times 0.5 give
        /// 5.0 - 0.5 = 4.5 s, and a negative result is clamped to 0.
        /// </summary>
        public float AnimationDuration
        {
            get 
            {
                float endTime = Mathf.Max(BallKeys[TrackEdit.EndKey].Time, WheelKeys[TrackEdit.EndKey].Time);
                float startTime = Mathf.Max(BallKeys[TrackEdit.StartKey].Time, WheelKeys[TrackEdit.StartKey].Time);
                return Mathf.Max(0, endTime - startTime);
            }
        }

        /// <summary> opt之前的时间 </summary>
        public float OriginDuration
        {
            get
            {
                // The later of the two final key times, whatever the edit range.
                return Mathf.Max(BallKeys[BallKeys.Count - 1].Time, WheelKeys[WheelKeys.Count - 1].Time);
            }
        }

        public int LastKeyIndex
        {
            get
            {
                // The smaller of the two key counts minus one; it is used as the edit index range
                // even though the lists may differ in length.
                return Mathf.Min(BallKeys.Count - 1, WheelKeys.Count - 1);
            }
        }

        /// <summary>
        /// Writes the layout LoadFromFile reads: the signature ints, the data version, the edit
        /// range, the Optimized flag, WinZone, the counted ball keys (time, x, y, z, sound as int,
        /// volume), the counted wheel keys (time, angle) and LastWheelSpeed. Optimize runs first,
        /// so saved data holds resampled keys and a remapped edit range.
        /// </summary>
        public void SaveToFile(BinaryWriter _writer)
        {
            Optimize();
            for (int i = 0; i < Track_Version_Support_Signature.Length; i++)
            {
                int version = Track_Version_Support_Signature[i];
                _writer.Write(version);
            }
            _writer.Write(Track_Data_Verstion);

            _writer.Write(TrackEdit.StartKey);
            _writer.Write(TrackEdit.EndKey);
            
            _writer.Write(Optimized);
            _writer.Write(WinZone);

            _writer.Write(BallKeys.Count);
            foreach (BallAnimKey key in BallKeys)
            {
                _writer.Write(key.Time);
                _writer.Write(key.Position.x);
                _writer.Write(key.Position.y);
                _writer.Write(key.Position.z);
                _writer.Write((int)key.Sound);
                _writer.Write(key.Volume);
            }

            _writer.Write(WheelKeys.Count);
            foreach (WheelAnimKey key in WheelKeys)
            {
                _writer.Write(key.Time);
                _writer.Write(key.Angle);
            }

            _writer.Write(LastWheelSpeed);
        }

        public void LoadFromFile(BinaryReader _reader)
        {
            bool valid = true;
            // Remembered so that a header mismatch can rewind here and read the data as
            // headerless.
            long posCheckPoint = _reader.BaseStream.Position;
            for(int i = 0; i< Track_Version_Support_Signature.Length;i++)
            {
                int version = Track_Version_Support_Signature[i];
                // PeekChar does not consume; only a match lets the whole Int32 be read past. Any
                // mismatch rewinds over the ints already consumed and marks the data as
                // headerless.
                int readVersion =_reader.PeekChar();
                if(readVersion != version)
                {
                    valid = false;
                    _reader.BaseStream.Seek(posCheckPoint, SeekOrigin.Begin);
                    break;
                }
                _reader.ReadInt32();
            }

            // Stays -1 when the header is absent, so signForNewVerstion is false and no edit range
            // is read.
            int dataVerstion = -1;
            if(valid)
            {
                dataVerstion = _reader.ReadInt32();
            }

            // Only data version 3 carries StartKey and EndKey; a header with any other version is
            // followed directly by the Optimized flag.
            bool signForNewVerstion = dataVerstion.Equals(Track_Data_Verstion);

            if (signForNewVerstion)
            {
                TrackEdit.StartKey = _reader.ReadInt32();
                TrackEdit.EndKey = _reader.ReadInt32();
            }

            Optimized = _reader.ReadBoolean();
            WinZone = _reader.ReadInt32();
            
            int ballKeyCount = _reader.ReadInt32();
            BallKeys = new List<BallAnimKey>();
            for (int i = 0; i < ballKeyCount; i++)
            {
                // C# evaluates arguments left to right, so the reads follow the file order: time,
                // x, y, z, sound, volume.
                BallAnimKey key = new BallAnimKey(_reader.ReadSingle(), new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle()), (BallSoundType)_reader.ReadInt32(), (float)_reader.ReadSingle());
                BallKeys.Add(key);
            }

            int wheelKeyCount = _reader.ReadInt32();
            WheelKeys = new List<WheelAnimKey>();
            for (int i = 0; i < wheelKeyCount; i++)
            {
                WheelKeys.Add(new WheelAnimKey(_reader.ReadSingle(), _reader.ReadSingle()));
            }

            LastWheelSpeed = _reader.ReadSingle();

            // Data without an edit range plays the whole recording from key 0 to LastKeyIndex,
            // which needs both lists already loaded.
            if (!signForNewVerstion)
            {
                this.TrackEdit.StartKey = 0;
                this.TrackEdit.EndKey = LastKeyIndex;
            }
        }

        /// <summary>
        /// Resamples both lists every 1/60 s from time 0 to the last key's time, so key i sits at
        /// about i/60 s and the optimized branches can index by floor(time * 60). It runs only
        /// once; later calls return at once.
        /// </summary>
        public void Optimize()
        {
            if (Optimized) return;
            // The edit range is kept as a fraction of LastKeyIndex so it can be mapped onto the
            // new lists. Example: StartKey 10 and EndKey 90 of a LastKeyIndex of 100 give 0.1 and
            // 0.9, which after resampling to 301 keys become 30 and 270.
            float origin_normlizeEditStartKeyIndex = (float)this.TrackEdit.StartKey / LastKeyIndex;
            float origin_normlizeEditEndKeyIndex = (float)this.TrackEdit.EndKey / LastKeyIndex;

            if (BallKeys != null && BallKeys.Count > 0)
            {
                List<BallAnimKey> optKeys = new List<BallAnimKey>();
                float optFrameDuration = 1.0f / FPS;

                // The samplers add the start key's time to their input, so subtracting it here
                // makes each sample land at absolute time testTime. Optimized is still false, so
                // the original keys are searched. Samples past the end key get the end position,
                // volume 0 and sound None.
                float ballStartTime = BallKeys[TrackEdit.StartKey].Time;
                for (float testTime = 0.0f; testTime <= BallKeys[BallKeys.Count - 1].Time; testTime += optFrameDuration)
                {
                    float relTime = testTime - ballStartTime;
                    optKeys.Add(new BallAnimKey(testTime, ApproximateBallPosition(relTime), GetBallSound(relTime), ApproximateBallVolume(relTime)));
                }
                // Swapped in only after the loop, because every sample above reads the original
                // list.
                BallKeys = optKeys;
            }

            if (WheelKeys != null && WheelKeys.Count > 0)
            {
                List<WheelAnimKey> optKeys = new List<WheelAnimKey>();
                float optFrameDuration = 1.0f / FPS;

                // Same shift as for the ball; past the end key the angle is extrapolated with
                // LastWheelSpeed rather than held.
                float wheelStartTime = WheelKeys[TrackEdit.StartKey].Time;
                for (float testTime = 0.0f; testTime <= WheelKeys[WheelKeys.Count - 1].Time; testTime += optFrameDuration)
                {
                    optKeys.Add(new WheelAnimKey(testTime, ApproximateWhellAngle(testTime - wheelStartTime)));
                }
                WheelKeys = optKeys;
            }

            // Rounding and clamping keep the remapped keys inside the new index range.
            this.TrackEdit.StartKey = Mathf.Clamp(Mathf.RoundToInt(LastKeyIndex * origin_normlizeEditStartKeyIndex), 0, LastKeyIndex);
            this.TrackEdit.EndKey = Mathf.Clamp(Mathf.RoundToInt(LastKeyIndex * origin_normlizeEditEndKeyIndex), 0, LastKeyIndex);

            Optimized = true;
        }

        /// <summary>
        /// True once the shifted time reaches the end key's time; ball keys after EndKey are never
        /// played.
        /// </summary>
        public bool IsCompleteBallAnim(float _time)
        {
            _time = FixBallTime(_time);
            return _time >= BallKeys[TrackEdit.EndKey].Time;
        }

        /// <summary>
        /// Gives the finite-difference velocity of the segment containing the shifted time, in
        /// position units per second. It returns zero at or past the end key, when no segment
        /// contains the time, or when the segment has zero length.
        /// </summary>
        public Vector3 ApproximateBallVelocity(float _time)
        {
            _time = FixBallTime(_time);

            if (_time < BallKeys[TrackEdit.EndKey].Time)
            {
                if (!Optimized)
                {
                    for (int i = 1; i < BallKeys.Count; i++)
                    {
                        var prevKey = BallKeys[i - 1];
                        var key = BallKeys[i];

                        if (key.Time > _time && _time >= prevKey.Time)
                        {
                            float deltaTime = key.Time - prevKey.Time;
                            if (Mathf.Approximately(deltaTime, 0.0f))
                            {
                                return Vector3.zero;
                            }
                            else
                            {
                                return (key.Position - prevKey.Position) * (1.0f / deltaTime);
                            }
                        }
                    }
                }
                else
                {
                    // Resampled keys are 1/60 s apart starting at 0, so the segment is found
                    // directly. Example: a shifted time of 1.26 s gives floor(75.6) = 75, which
                    // uses keys 75 and 76.
                    int keyIndex = Mathf.FloorToInt(_time * FPS);
                    if (keyIndex >= 0 && keyIndex < BallKeys.Count - 1)
                    {
                        var prevKey = BallKeys[keyIndex];
                        var key = BallKeys[keyIndex + 1];

                        float deltaTime = key.Time - prevKey.Time;
                        if (Mathf.Approximately(deltaTime, 0.0f))
                        {
                            return Vector3.zero;
                        }
                        else
                        {
                            return (key.Position - prevKey.Position) * (1.0f / deltaTime);
                        }
                    }
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Interpolates linearly between the keys around the shifted time. At or past the end key,
        /// or when no segment contains the time, it returns the end key's position, which holds the
        /// ball at its final spot.
        /// </summary>
        public Vector3 ApproximateBallPosition(float _time)
        {
            _time = FixBallTime(_time);
            if (_time < BallKeys[TrackEdit.EndKey].Time)
            {
                if (!Optimized)
                {
                    for (int i = 1; i < BallKeys.Count; i++)
                    {
                        var prevKey = BallKeys[i - 1];
                        var key = BallKeys[i];

                        if (key.Time > _time && _time >= prevKey.Time)
                        {
                            float t = (_time - prevKey.Time) / (key.Time - prevKey.Time);
                            return Vector3.Lerp(prevKey.Position, key.Position, t);
                        }
                    }
                }
                else
                {
                    int keyIndex = Mathf.FloorToInt(_time * FPS);
                    if (keyIndex >= 0 && keyIndex < BallKeys.Count - 1)
                    {
                        var prevKey = BallKeys[keyIndex];
                        var key = BallKeys[keyIndex + 1];

                        float t = (_time - prevKey.Time) / (key.Time - prevKey.Time);
                        return Vector3.Lerp(prevKey.Position, key.Position, t);
                    }
                }
            }
            return BallKeys[TrackEdit.EndKey].Position;
        }

        /// <summary>
        /// Unoptimized, it returns the volume of the later key of the segment containing the
        /// shifted time. Optimized, it returns the frame key's volume only when the frame index
        /// differs from the last one reported, and -1 otherwise, so repeated calls within one frame
        /// report nothing new. At or past the end key it returns 0.
        /// </summary>
        public float ApproximateBallVolume(float _time)
        {
            _time = FixBallTime(_time);
            if (_time < BallKeys[TrackEdit.EndKey].Time)
            {
                if (!Optimized)
                {
                    for (int i = 1; i < BallKeys.Count; i++)
                    {
                        var prevKey = BallKeys[i - 1];
                        var key = BallKeys[i];

                        if (key.Time > _time && _time >= prevKey.Time)
                        {
                            return key.Volume;
                        }
                    }
                }
                else
                {
                    int keyIndex = Mathf.FloorToInt(_time * FPS);
                    // m_LastVolumeFrame belongs to the Track instance, so every caller sampling
                    // the same track shares it.
                    if (keyIndex >= 0 && keyIndex < BallKeys.Count - 1 && keyIndex != m_LastVolumeFrame)
                    {
                        var key = BallKeys[keyIndex];
                        m_LastVolumeFrame = keyIndex;
                        return key.Volume;
                    }
                    else
                    {
                        return -1.0f;
                    }
                }
            }
            return 0.0f;
        }

        /// <summary>
        /// Uses the same lookup as the volume query without the once-per-frame filter: the later
        /// key's sound when searching, the frame key's sound when optimized, and None otherwise.
        /// </summary>
        public BallSoundType GetBallSound(float _time)
        {
            _time = FixBallTime(_time);
            if (_time < BallKeys[TrackEdit.EndKey].Time)
            {
                if (!Optimized)
                {
                    for (int i = 1; i < BallKeys.Count; i++)
                    {
                        var prevKey = BallKeys[i - 1];
                        var key = BallKeys[i];

                        if (key.Time > _time && _time >= prevKey.Time)
                        {
                            return key.Sound;
                        }
                    }
                }
                else
                {
                    int keyIndex = Mathf.FloorToInt(_time * FPS);
                    if (keyIndex >= 0 && keyIndex < BallKeys.Count - 1)
                    {
                        var key = BallKeys[keyIndex];
                        return key.Sound;
                    }
                }
            }
            return BallSoundType.None;
        }

        /// <summary>
        /// Unlike the ball check, this compares with the last wheel key rather than the edit end
        /// key.
        /// </summary>
        public bool IsCompleteWheelAnim(float _time)
        {
            _time = FixWheelTime(_time);
            return _time >= WheelKeys[WheelKeys.Count - 1].Time;
        }

        public float ApproximateWhellAngle(float _time)
        {
            _time = FixWheelTime(_time);
            if (_time < WheelKeys[TrackEdit.EndKey].Time)
            {
                if (!Optimized)
                {
                    for (int i = 1; i < WheelKeys.Count; i++)
                    {
                        var prevKey = WheelKeys[i - 1];
                        var key = WheelKeys[i];

                        if (_time >= prevKey.Time && key.Time > _time)
                        {
                            float t = (_time - prevKey.Time) / (key.Time - prevKey.Time);
                            // 要处理 360(0) --> 10的情况
                            if (key.Angle >= prevKey.Angle)
                            {
                                return Mathf.Lerp(prevKey.Angle, key.Angle, t);
                            }
                            else
                            {
                                // Example: prev 350 and next 10 with t 0.5 give Lerp(350, 370,
                                // 0.5) = 360, so the wheel keeps turning forward instead of
                                // sweeping back; results may exceed 360.
                                return Mathf.Lerp(prevKey.Angle, key.Angle + 360.0f, t);
                            }
                        }
                    }
                }
                else
                {
                    int keyIndex = Mathf.FloorToInt(_time * FPS);
                    if (keyIndex >= 0 && keyIndex < WheelKeys.Count - 1)
                    {
                        var prevKey = WheelKeys[keyIndex];
                        var key = WheelKeys[keyIndex + 1];

                        float t = (_time - prevKey.Time) / (key.Time - prevKey.Time);
                        // 要处理 360(0) --> 10的情况
                        if (key.Angle >= prevKey.Angle)
                        {
                            return Mathf.Lerp(prevKey.Angle, key.Angle, t);
                        }
                        else
                        {
                            return Mathf.Lerp(prevKey.Angle, key.Angle + 360.0f, t);
                        }
                    }
                }
            }
            // Past the end key the wheel keeps turning at LastWheelSpeed, read as radians per
            // second. Example: a LastWheelSpeed of 1 and 2 s past the end key add about 114.6
            // degrees.
            var lastKey = WheelKeys[TrackEdit.EndKey];
            return lastKey.Angle + Mathf.Rad2Deg * LastWheelSpeed * (_time - lastKey.Time);
        }

        /// <summary>
        /// Maps a time counted from the edit start key onto the recording's own clock. Example: a
        /// start key at 0.5 s and an input of 1.0 give 1.5.
        /// </summary>
        private float FixBallTime(float _Time)
        {
            return _Time + BallKeys[TrackEdit.StartKey].Time;
        }

        private float FixWheelTime(float _Time)
        {
            return _Time + WheelKeys[TrackEdit.StartKey].Time;
        }
    }

    /// <summary>
    /// FreeSpinDuration is written by TrackListStore when a track is picked, so it reflects the
    /// latest pick of this shared object.
    /// </summary>
    public class TrackDesc
    {
        public WheelSpeed WheelSpeed;
        public float WheelStartSpeed;
        public Track Track;
        public float FreeSpinDuration;

        public BallType BallType;

        public TrackDesc()
        {
        }

        /// <summary>
        /// Ball position and wheel angle at the edit start key, where playback of the track begins.
        /// </summary>
        public Vector3 StartBallPoint { get { return Track.BallKeys[Track.TrackEdit.StartKey].Position; } }
        public float StartWheelAngle { get { return Track.WheelKeys[Track.TrackEdit.StartKey].Angle; } }

        public override string ToString()
        {
            int winZone =  this.Track.WinZone;
            float Duration = this.Track.AnimationDuration;

            string str = string.Format("WinZone:{0},Duration:{1},BallType:{2}", winZone, Duration, BallType);
            return str;
        }
    }
}
