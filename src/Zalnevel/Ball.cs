/*
 * Drives a roulette ball along the wheel and sets its sound from where it is. The ball runs in
 * three phases: it spins free and slows from a speed-up start value to DefaultSpeed, keeps looping
 * until a scheduled drop time, then follows the sampled animation of a TrackDesc. A caller starts
 * the ball with Play and advances it with Sample while it is playing. After Stop, Update keeps
 * moving it from Time.time. Each Sample recomputes the transform and then sets the pitch, low-pass
 * cutoff and volume from speed, angular velocity and camera distance.
 */
namespace Zalnevel
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class Ball : MonoBehaviour
    {
        private const float m_SoundLatency = -0.1f;
        private BallSoundType m_AudtioState;
        private float m_LastAudioTime;
        /// <summary>
        /// Holds -1 until the first Loop_Wood request swaps in the launch clip. SetAudioState then
        /// stores Time.time here, and Stop resets it to -1 so the next run starts with a launch
        /// again.
        /// </summary>
        private float m_LaunchBallTime = -1f;
        public const float Long_Launch_Ball_Time = 4f;
        private float m_SpeedUpStartValueForLongTiming = 3000f;
        public const float Short_Launch_Ball_Time = 2f;
        /// <summary>
        /// Seconds over which the ball slows from m_SpeedUpStartValue down to DefaultSpeed. Play
        /// overwrites it before the drop is rescheduled.
        /// </summary>
        private float m_SpeedUpTime = 3f;
        private bool m_ActualAudioSwitch;
        /// <summary>
        /// Start of the track animation, on the same clock as the times passed to Play and Sample.
        /// Before this moment the ball keeps looping on the start radius.
        /// </summary>
        private float m_DropTime;
        private float m_LoopTime;
        /// <summary>
        /// Holds the last sampled time while playing. After Stop it holds Time.time minus the end
        /// time instead, so that Update can rebuild the animation time.
        /// </summary>
        private float m_CurrTime;
        private TrackDesc m_Track;
        private bool m_Play;
        /// <summary>
        /// Set by Stop. While it is true, Sample does nothing and Update drives the ball from real
        /// time.
        /// </summary>
        private bool m_Free;
        private Transform RoulBall_18;
        private Transform RoulBall_21;
        private BallSoundStore m_BallSounds;
        private float m_PitchModuleFactor = 0.1f;
        private float m_LowPassMinLimit = 13000f;
        /// <summary>
        /// Speed, in degrees per second, at which the ball starts its speed-up. Play derives it by
        /// interpolating toward m_SpeedUpStartValueForLongTiming as the speed-up time approaches 4
        /// seconds.
        /// </summary>
        private float m_SpeedUpStartValue;
        private Vector3 m_TrackBallVelocity;
        private Vector3 m_PrevBallWorldPosition;
        /// <summary>
        /// Signed horizontal angular velocity of the ball in degrees per second, rebuilt each
        /// sample by UpdateW. It is compared with the wheel's to set the plastic loop volume.
        /// </summary>
        private float m_BallWorldAngularVelocity;
        private float m_StartVolume = 0.95f;
        private float m_VolumeModulationFactor = 0.305f;
        private float m_SpinBallVolume = 1f;
        private const float Innner_Strike_Volume_Reduce_Factor = 0.9f;
        private const float Relative_Plastic_W_Min_Factor = 90f;
        /// <summary>
        /// Plastic loop volume as computed when that loop started. FixPlastincLoopVolume scales
        /// from this value, so its factor never compounds across frames.
        /// </summary>
        private float m_OriginPlasticLoopVolume;
        private AudioSource Audio;
        private AudioLowPassFilter filter;

        private void Awake()
        {
            // Registers itself as the roulette's ball and looks up both model variants. It adds a
            // low-pass filter when none is present, because UpdateLowPass writes to it
            // unconditionally.
            this.m_BallSounds = BallSoundStore.Instance;
            Roulette.Instance.Ball = this;
            this.RoulBall_18 = base.transform.FindChild("Roul_Ball_18");
            this.RoulBall_21 = base.transform.FindChild("Roul_Ball_21");
            this.Audio = base.GetComponent<AudioSource>();
            this.filter = base.GetComponent<AudioLowPassFilter>();
            if (this.filter == null)
            {
                this.filter = base.gameObject.AddComponent<AudioLowPassFilter>();
            }
        }

        public void CheckAudioState(Vector3 _StartBallPos, Vector3 _CurPos, float _DelataTime, Track _Track)
        {
            // Looks 0.1 s ahead in the track, since subtracting -0.1 adds 0.1. A negative volume
            // from the track leaves the current sound state untouched.
            float volume = _Track.ApproximateBallVolume(_DelataTime - -0.1f);
            if (volume < 0f)
            {
                return;
            }
            this.Audio.volume = volume;
            // Each named sound type is routed through SetAudioState so that its retrigger rules
            // apply. None instead clears the clip directly and restores the volume to 1.
            switch (_Track.GetBallSound(_DelataTime - -0.1f))
            {
                case BallSoundType.None:
                    this.Audio.clip = null;
                    this.Audio.volume = 1f;
                    this.Audio.Stop();
                    return;

                case BallSoundType.Metal_Strike:
                    this.SetAudioState(BallSoundType.Metal_Strike);
                    return;

                case BallSoundType.Wood_Strike:
                    this.SetAudioState(BallSoundType.Wood_Strike);
                    return;

                case BallSoundType.Final_Strike:
                    this.SetAudioState(BallSoundType.Final_Strike);
                    return;

                case BallSoundType.Dot:
                    this.SetAudioState(BallSoundType.Dot);
                    return;

                case BallSoundType.Loop_Wood:
                    this.SetAudioState(BallSoundType.Loop_Wood);
                    return;

                case BallSoundType.Loop_Plastic:
                    this.SetAudioState(BallSoundType.Loop_Plastic);
                    return;
            }
        }

        private void FixPlastincLoopVolume()
        {
            // Only the plastic loop depends on the relative speed of ball and wheel. If the ball
            // moves with the wheel to within 90 deg/s, the difference counts as zero and the loop
            // goes silent. Larger differences are scaled linearly and capped at full volume.
            if (this.AudioState == BallSoundType.Loop_Plastic)
            {
                float deltaW = this.m_BallWorldAngularVelocity - this.WheelAngularVelocity;
                if (Mathf.Abs(deltaW) < 90f)
                {
                    deltaW = 0f;
                }
                float volumeFactor = Mathf.Clamp01(Mathf.Abs(deltaW) / (this.DefaultSpeed - this.CurrentTrack.WheelStartSpeed));
                this.Audio.volume = this.m_OriginPlasticLoopVolume * volumeFactor;
            }
        }

        /// <summary>
        /// Signed angle from _B to _A in the horizontal plane, wrapped to [0, 360). For example,
        /// 10° against 350° gives Repeat(-340, 360) = 20.
        /// </summary>
        private float GetAngle(Vector3 _A, Vector3 _B)
        {
            float angle = this.GetAngle(_A);
            float angle2 = this.GetAngle(_B);
            return Mathf.Repeat(angle - angle2, 360f);
        }

        private float GetAngle(Vector3 _V)
        {
            // Drops y and normalizes, so only the direction in the XZ plane counts. Acos gives
            // 0–180 from the x axis, and the sign of the z component picks the half. For example,
            // (0, 0, -1) gives an acos of 90, the asin is negative, so the result is 270.
            Vector2 v = new Vector2(_V.x, _V.z);
            v.Normalize();
            float radian = 57.29578f * Mathf.Asin(v.y);
            float angle = 57.29578f * Mathf.Acos(v.x);
            if (radian < 0f)
            {
                angle = 360f - angle;
            }
            return Mathf.Repeat(angle, 360f);
        }

        private float GetDistance()
        {
            // Horizontal distance from the GUI camera to the ball. Height is ignored so that only
            // spread across the table affects the sound.
            Vector3 vector = GUICameraRoulette.Instance.transform.position - base.transform.position;
            vector.y = 0f;
            return vector.magnitude;
        }

        private float GetDistanceToCenter()
        {
            Vector3 vector = GUICameraRoulette.Instance.transform.position - Roulette.Instance.Wheel.transform.position;
            vector.y = 0f;
            return vector.magnitude;
        }

        private float GetMaxBallDistance()
        {
            // The band of possible ball distances is the camera-to-wheel-centre distance plus or
            // minus 1.75.
            return (this.GetDistanceToCenter() + 1.75f);
        }

        private float GetMinBalLDistance()
        {
            return (this.GetDistanceToCenter() - 1.75f);
        }

        private void InnerSample(float _Time)
        {
            // Each branch rebuilds the transform from identity. It yaws by the travelled angle in
            // degrees, negated, then translates by a local point in that rotated frame, which
            // places the ball on a circle around the origin.
            float timePassedAfterDrop = _Time - this.m_DropTime;
            if (this.m_Track != null)
            {
                if (timePassedAfterDrop >= 0f)
                {
                    // After the drop, the velocity and local position come from the track
                    // animation, measured from the drop time.
                    this.m_TrackBallVelocity = this.m_Track.Track.ApproximateBallVelocity(timePassedAfterDrop);
                    Vector3 trackBallLocalPosition = this.m_Track.Track.ApproximateBallPosition(timePassedAfterDrop);
                    base.transform.position = Vector3.zero;
                    base.transform.rotation = Quaternion.identity;
                    // The frame is frozen at the loop angle reached at the drop moment, so the
                    // track animation continues from where the loop left off.
                    float timePassedAfterLoop = this.m_DropTime - this.m_LoopTime;
                    float rotatedTimePassedAfterLoop = Mathf.Max((float) 0f, (float) (timePassedAfterLoop - this.m_SpeedUpTime));
                    base.transform.Rotate(0f, -(rotatedTimePassedAfterLoop * this.DefaultSpeed + this.AcceleratedBallPath), 0f);
                    // Once the track animation is complete, the ball is carried further at the
                    // last wheel speed. That speed is in radians and is converted to degrees here.
                    if (this.m_Track.Track.IsCompleteBallAnim(timePassedAfterDrop))
                    {
                        WheelAnimKey endWheelKey = this.m_Track.Track.WheelKeys[this.m_Track.Track.TrackEdit.EndKey];
                        WheelAnimKey startWheelKey = this.m_Track.Track.WheelKeys[this.m_Track.Track.TrackEdit.StartKey];
                        base.transform.Rotate(0f, (57.29578f * this.m_Track.Track.LastWheelSpeed) * ((timePassedAfterDrop - endWheelKey.Time) + startWheelKey.Time), 0f);
                    }
                    base.transform.Translate(trackBallLocalPosition);
                    this.CheckAudioState(this.m_Track.StartBallPoint, trackBallLocalPosition, timePassedAfterDrop, this.m_Track.Track);
                }
                else
                {
                    // Track assigned but not yet dropped: the ball keeps looping on the start
                    // point, with time counted from m_LoopTime.
                    this.CurrentSpeed = this.DefaultSpeed;
                    base.transform.position = Vector3.zero;
                    base.transform.rotation = Quaternion.identity;
                    float time = _Time - this.m_LoopTime;
                    float rotatedTimePassedAfterLoop = Mathf.Max((float) 0f, (float) (time - this.m_SpeedUpTime));
                    float addingPath = 0f;
                    if (time < this.m_SpeedUpTime)
                    {
                        // Uses the constant-deceleration path s = v0·t + a·t²/2. With a speed-up
                        // time of 2 s, v0 = 1719 and a = -640.5, so at t = 1 the path is 1719 -
                        // 320.25 = 1398.75°.
                        addingPath = (this.m_SpeedUpStartValue * time) + ((this.SpeedDownAcceleration * time) * time) / 2f;
                        this.CurrentSpeed = this.m_SpeedUpStartValue + (time * this.SpeedDownAcceleration);
                    }
                    else
                    {
                        addingPath = this.AcceleratedBallPath;
                    }
                    base.transform.Rotate(0f, -(rotatedTimePassedAfterLoop * this.DefaultSpeed + addingPath), 0f);
                    base.transform.Translate(this.m_Track.StartBallPoint);
                    this.SetAudioState(BallSoundType.Loop_Wood);
                }
            }
            else
            {
                // No track yet: the ball spins freely, with time counted from the drop time that
                // Play set to its begin time.
                base.transform.position = Vector3.zero;
                base.transform.rotation = Quaternion.identity;
                this.CurrentSpeed = this.DefaultSpeed;
                float addingPath = 0f;
                if (timePassedAfterDrop < this.m_SpeedUpTime)
                {
                    addingPath = (this.m_SpeedUpStartValue * timePassedAfterDrop) + ((this.SpeedDownAcceleration * timePassedAfterDrop) * timePassedAfterDrop) / 2f;
                    this.CurrentSpeed = this.m_SpeedUpStartValue + (timePassedAfterDrop * this.SpeedDownAcceleration);
                }
                else
                {
                    // Past the speed-up, the full speed-up path is added to the time since then
                    // multiplied by DefaultSpeed.
                    addingPath = (timePassedAfterDrop - this.m_SpeedUpTime) * this.DefaultSpeed + this.AcceleratedBallPath;
                }
                base.transform.Rotate(0f, -addingPath, 0f);
                base.transform.Translate(this.CurrentTrack.StartBallPoint);
                this.SetAudioState(BallSoundType.Loop_Wood);
            }
            // The mirror is applied after every branch, so both the loop and the track play on the
            // flipped side of the wheel.
            if (this.TrackReverse)
            {
                Vector3 p = base.transform.position;
                p.z = -p.z;
                base.transform.position = p;
            }
        }

        public void Play(float _BeginTime, TrackDesc _Track, float _Angle)
        {
            this.Play(_BeginTime, _Track, _Angle, this.m_SpeedUpTime);
        }

        public void Play(float _BeginTime, TrackDesc _Track, float _Angle, float _SpeedUpTime)
        {
            // Uses the new speed-up time before it is stored. For example, 2 s gives 438 + (3000 -
            // 438)·0.5 = 1719, and 4 s or more gives 3000.
            this.m_SpeedUpStartValue = this.DefaultSpeed + ((this.m_SpeedUpStartValueForLongTiming - this.DefaultSpeed) * Mathf.Clamp01(_SpeedUpTime / 4f));
            this.m_SpeedUpTime = _SpeedUpTime;
            // A track arriving while the ball is already spinning without one reschedules the drop
            // instead of restarting the spin.
            if ((this.m_Track == null) && this.m_Play)
            {
                float timePassed = this.m_CurrTime - this.m_DropTime;
                if (_Track != null)
                {
                    // Speed of the ball relative to the wheel: the wheel start speed, converted
                    // from radians to degrees, plus DefaultSpeed.
                    float lastSpeed = (this.CurrentTrack.WheelStartSpeed * 57.29578f) + this.DefaultSpeed;
                    float delayTime = Mathf.Max((float) 0f, (float) (timePassed - this.m_SpeedUpTime));
                    float speedDecreasePassed = Mathf.Max((float) 0f, (float) (this.m_SpeedUpTime - timePassed));
                    // Extra angle still to travel at that relative speed so the drop lines up with
                    // _Angle. It is always between _Angle and _Angle + 360. The drop is delayed
                    // further by any speed-up time that has not yet run.
                    float path = _Angle + 360f - Mathf.Repeat((delayTime * lastSpeed) + this.RelativeAcceleratedPath, 360f);
                    this.m_DropTime = _BeginTime + (path / lastSpeed) + speedDecreasePassed;
                    // Moving the loop origin back by the elapsed time keeps the loop angle
                    // continuous when the clock restarts at _BeginTime.
                    this.m_LoopTime = _BeginTime - timePassed;
                }
                else
                {
                    // With no track, only the clock is shifted, so the free spin keeps its elapsed
                    // time.
                    this.m_DropTime = _BeginTime - timePassed;
                }
            }
            else
            {
                this.m_DropTime = _BeginTime;
            }
            this.m_Free = false;
            this.m_Play = true;
            this.m_Track = _Track;
            this.m_CurrTime = _BeginTime;
            base.transform.rotation = Quaternion.identity;
            TrackDesc trackDesc = Roulette.Instance.CurrentTrackDesc;
            if (trackDesc == null)
            {
                Debug.LogError("current Track == null");
            }
            else
            {
                // Places the ball at the start point of the roulette's current track straight
                // away, mirrored if needed, so it is in view before the first Sample.
                Vector3 p = this.CurrentTrack.StartBallPoint;
                if (this.TrackReverse)
                {
                    p.z = -p.z;
                }
                base.transform.position = p;
            }
        }

        /// <summary>
        /// Coroutine that waits _Delay seconds, switches the sound and then calls _Finished, which
        /// must not be null.
        /// </summary>
        private IEnumerator SetAudioStateWithDelay(float _Delay, BallSoundType _State, Action _Finished)
        {
            yield return new WaitForSeconds(_Delay);
            this.SetAudioState(_State);
            _Finished.Invoke();
        }

        public void Sample(float _Time)
        {
            if (!this.m_Free)
            {
                // The time is stored first so that a later Play can measure how long the free spin
                // has run.
                this.m_CurrTime = _Time;
                this.InnerSample(_Time);
                this.UpdateLoopVolume();
            }
        }

        public void SetAudioState(BallSoundType _State)
        {
            // A change of state starts a new clip. Repeating the same state retriggers only a
            // one-shot clip, and only after it has played for its full length. Loops are never
            // restarted.
            if (this.AudioState != _State)
            {
                // The first Loop_Wood of a run plays the launch clip instead. Further Loop_Wood
                // requests are ignored until that clip ends, with its length divided by the
                // current pitch.
                if ((_State == BallSoundType.Loop_Wood) && Mathf.Approximately(this.m_LaunchBallTime, -1f))
                {
                    this.m_LaunchBallTime = Time.time;
                    _State = BallSoundType.Launch;
                }
                else if (((_State == BallSoundType.Loop_Wood) && (this.AudioState == BallSoundType.Launch)) && ((this.Audio.clip != null) && ((Time.time - this.m_LaunchBallTime) < (this.Audio.clip.length / this.Audio.pitch))))
                {
                    return;
                }
                this.AudioState = _State;
                this.m_LastAudioTime = Time.time;
            }
            else if (((this.Audio.clip != null) && ((Time.time - this.m_LastAudioTime) >= this.Audio.clip.length)) && ((this.AudioState != BallSoundType.Loop_Wood) && (this.AudioState != BallSoundType.Loop_Plastic)))
            {
                this.AudioState = _State;
                this.m_LastAudioTime = Time.time;
            }
            this.m_ActualAudioSwitch = false;
        }

        public void Stop(float _EndTime)
        {
            this.m_Play = false;
            this.m_Free = true;
            // Stores an offset rather than a time: Update then computes Time.time minus this
            // value, which starts at _EndTime and then advances in real time.
            this.m_CurrTime = Time.time - _EndTime;
            if (this.m_Track != null)
            {
                this.InnerSample(_EndTime);
            }
            this.SetAudioState(BallSoundType.None);
            this.Audio.Stop();
            this.m_LaunchBallTime = -1f;
        }

        private void Update()
        {
            // Only a stopped ball that has a track keeps animating on its own. A ball that is
            // playing is advanced by Sample instead.
            if (this.m_Free && (this.m_Track != null))
            {
                this.InnerSample(Time.time - this.m_CurrTime);
            }
        }

        public void UpdateLoopVolume()
        {
            // The order matters. UpdateW must refresh the angular velocity before
            // FixPlastincLoopVolume reads it, and the listener adjustment modifies the volume that
            // the speed-up step has just computed.
            this.UpdateW();
            this.UpdatePitch();
            this.UpdateLowPass();
            if (this.AudioState == BallSoundType.Loop_Wood)
            {
                this.UpdateSpeedUpBallVolume();
                this.UpdateListenerVolume();
                this.Audio.volume = this.m_SpinBallVolume * HNAudioManager.Instance.SoundVolume;
            }
            this.FixPlastincLoopVolume();
        }

        private void UpdateLowPass()
        {
            float minBallDistance = this.GetMinBalLDistance();
            float maxBallDistance = this.GetMaxBallDistance();
            // The factor is non-zero only when the ball is farther than the maximum band distance.
            // For example, being 1.75 beyond it gives 0.5 and a cutoff of 13000 + 0.5·9000 =
            // 17500. Sounds other than Loop_Wood use the 22000 upper limit.
            float factor = Mathf.Clamp01((this.GetDistance() - maxBallDistance) / (maxBallDistance - minBallDistance));
            if (this.AudioState == BallSoundType.Loop_Wood)
            {
                this.filter.cutoffFrequency = this.m_LowPassMinLimit + (factor * (22000f - this.m_LowPassMinLimit));
            }
            else
            {
                this.filter.cutoffFrequency = 22000f;
            }
        }

        private void UpdatePitch()
        {
            // Relative overspeed. For example, 1719 against 438 gives about 2.925, which becomes a
            // pitch of about 1.29 with the 0.1 factor. The pitch is clamped to ±3.
            float deltaPitch = (this.CurrentSpeed - this.DefaultSpeed) / this.DefaultSpeed;
            if ((this.AudioState == BallSoundType.Loop_Wood) || (this.AudioState == BallSoundType.Launch))
            {
                this.Audio.pitch = Mathf.Clamp((float) (1f + (deltaPitch * this.m_PitchModuleFactor)), (float) -3f, (float) 3f);
            }
            else
            {
                this.Audio.pitch = 1f;
            }
        }

        private void UpdateSpeedUpBallVolume()
        {
            // The factor is 1 at the start of the speed-up and 0 once the ball has slowed to
            // DefaultSpeed. Equal speeds give 1. The volume is then 0.95 plus the factor times
            // 0.05, but a factor of 1 or more snaps back to 0.95.
            float factor = (!Mathf.Approximately(this.m_SpeedUpStartValue, this.DefaultSpeed)) ? ((this.CurrentSpeed - this.DefaultSpeed) / (this.m_SpeedUpStartValue - this.DefaultSpeed)) : 1f;
            float spinBallVolume = this.m_StartVolume + (factor * (1f - this.m_StartVolume));
            this.m_SpinBallVolume = spinBallVolume;
            if (factor >= 1f)
            {
                this.m_SpinBallVolume = this.m_StartVolume;
            }
        }

        private void UpdateW()
        {
            // The current position flattened to XZ. The previous position is used only to build a
            // finite-difference velocity over Time.deltaTime.
            Vector3 prevPos = new Vector3(base.transform.position.x, 0f, base.transform.position.z);
            this.m_TrackBallVelocity = (base.transform.position - this.m_PrevBallWorldPosition) / Time.deltaTime;
            this.m_PrevBallWorldPosition = base.transform.position;
            Vector3 velocity = new Vector3(this.m_TrackBallVelocity.x, 0f, this.m_TrackBallVelocity.z);
            // ω = |v|·|r|·sin α / |r|², which is |v|·sin α / |r| in radians per second. It is
            // converted to degrees, and the sign of sin α gives the direction.
            float sinAlpha = Mathf.Sin(0.01745329f * this.GetAngle(prevPos, velocity));
            Vector3 positionVelocity = new Vector3(0f, velocity.magnitude * prevPos.magnitude * sinAlpha, 0f);
            Vector3 angularVelocity = positionVelocity / (prevPos.magnitude * prevPos.magnitude);
            this.m_BallWorldAngularVelocity = Mathf.Sign(angularVelocity.y) * angularVelocity.magnitude * 57.29578f;
        }

        private void UpdateListenerVolume()
        {
            float minBallDistance = this.GetMinBalLDistance();
            float maxBallDistance = this.GetMaxBallDistance();
            // The factor is 1 at the near edge of the band and 0 at the far edge. The net effect
            // subtracts 0.305 times this factor, so a ball at the minimum distance loses 0.305.
            float volumeFactor = (maxBallDistance - this.GetDistance()) / (maxBallDistance - minBallDistance);
            volumeFactor = Mathf.Clamp01(volumeFactor);
            this.m_SpinBallVolume = (this.m_SpinBallVolume - this.m_VolumeModulationFactor) + (this.m_VolumeModulationFactor * (1f - volumeFactor));
        }

        public void ValidateView(BallType _type)
        {
            // Shows only the model for the chosen ball type and resets its transform. Any other
            // type leaves both models unchanged.
            switch (_type)
            {
                case BallType.B18:
                    this.RoulBall_18.gameObject.SetActive(true);
                    UGUITools.ResetTransform(this.RoulBall_18);
                    this.RoulBall_21.gameObject.SetActive(false);
                    break;

                case BallType.B21:
                    this.RoulBall_18.gameObject.SetActive(false);
                    this.RoulBall_21.gameObject.SetActive(true);
                    UGUITools.ResetTransform(this.RoulBall_21);
                    break;
            }
        }

        private BallSoundType AudioState
        {
            get
            {
                return this.m_AudtioState;
            }
            set
            {
                // The state is stored even while the source is disabled. The clip is only chosen
                // and played when the source is enabled.
                this.m_AudtioState = value;
                if (this.Audio.enabled)
                {
                    switch (value)
                    {
                        case BallSoundType.None:
                            this.Audio.Stop();
                            this.Audio.clip = null;
                            this.Audio.loop = false;
                            break;

                        // Strikes are played as one-shots at the origin and the source itself is
                        // stopped. Volume is multiplied into whatever was last set, which is the
                        // track volume from CheckAudioState, and metal and final strikes get an
                        // extra 0.9.
                        case BallSoundType.Metal_Strike:
                            this.Audio.clip = RouletteSoundStore.Instance.RandMetalStrike();
                            this.Audio.loop = false;
                            this.Audio.Stop();
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume * 0.9f;
                            AudioSource.PlayClipAtPoint(this.Audio.clip, Vector3.zero, this.Audio.volume);
                            break;

                        case BallSoundType.Wood_Strike:
                            this.Audio.clip = RouletteSoundStore.Instance.RandWoodStrike();
                            this.Audio.loop = false;
                            this.Audio.Stop();
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume;
                            AudioSource.PlayClipAtPoint(this.Audio.clip, Vector3.zero, this.Audio.volume);
                            break;

                        case BallSoundType.Final_Strike:
                            this.Audio.clip = RouletteSoundStore.Instance.RandFinalStrike();
                            this.Audio.loop = false;
                            this.Audio.Stop();
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume * 0.9f;
                            AudioSource.PlayClipAtPoint(this.Audio.clip, Vector3.zero, this.Audio.volume);
                            break;

                        case BallSoundType.Dot:
                            this.Audio.clip = RouletteSoundStore.Instance.RandDot();
                            this.Audio.loop = false;
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume;
                            this.Audio.Play();
                            break;

                        case BallSoundType.Loop_Wood:
                            this.Audio.clip = RouletteSoundStore.Instance.RandLoopWood();
                            this.Audio.loop = true;
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume;
                            this.Audio.Play();
                            break;

                        case BallSoundType.Loop_Plastic:
                            this.Audio.clip = RouletteSoundStore.Instance.RandLoopPlastic();
                            this.Audio.loop = true;
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume;
                            this.Audio.Play();
                            // The volume is captured after scaling so that FixPlastincLoopVolume
                            // always starts from this baseline.
                            this.m_OriginPlasticLoopVolume = this.Audio.volume;
                            this.FixPlastincLoopVolume();
                            break;

                        case BallSoundType.Launch:
                            this.Audio.clip = RouletteSoundStore.Instance.RandLaunch();
                            this.Audio.loop = false;
                            this.Audio.volume *= HNAudioManager.Instance.SoundVolume;
                            this.Audio.Play();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the roulette's current track, which may differ from the track passed to Play.
        /// </summary>
        public TrackDesc CurrentTrack
        {
            get
            {
                return Roulette.Instance.CurrentTrackDesc;
            }
        }

        public float CurrentSpeed { get; set; }

        public float DefaultSpeed
        {
            get
            {
                return 438f;
            }
        }

        public float DropTime
        {
            get
            {
                return this.m_DropTime;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.m_Play;
            }
        }

        /// <summary>
        /// Constant deceleration, in degrees per second squared, that brings the start value down
        /// to DefaultSpeed over the speed-up time. A zero speed-up time gives 0. For example, (438
        /// - 1719) / 2 = -640.5.
        /// </summary>
        private float SpeedDownAcceleration
        {
            get
            {
                return (!Mathf.Approximately(0f, this.m_SpeedUpTime) ? ((this.DefaultSpeed - this.m_SpeedUpStartValue) / this.m_SpeedUpTime) : 0f);
            }
        }

        /// <summary>
        /// Total angle travelled during the speed-up, or 0 if it has no length. With the numbers
        /// above, 2·1719 - 640.5·4/2 = 2157, which is the mean speed of 1078.5 over 2 s.
        /// </summary>
        private float AcceleratedBallPath
        {
            get
            {
                return (!Mathf.Approximately(0f, this.m_SpeedUpTime) ? ((this.m_SpeedUpTime * this.m_SpeedUpStartValue) + ((this.SpeedDownAcceleration * this.m_SpeedUpTime) * this.m_SpeedUpTime) / 2f) : 0f);
            }
        }

        private float RelativeAcceleratedPath
        {
            get
            {
                // Adds the wheel's own turn over the speed-up time, converted from radians to
                // degrees, giving the path relative to the wheel's frame as used in Play.
                float timePassedByTrack = (this.CurrentTrack.WheelStartSpeed * 57.29578f) * this.m_SpeedUpTime;
                return (this.AcceleratedBallPath + timePassedByTrack);
            }
        }

        public bool TrackReverse
        {
            get
            {
                return Roulette.Instance.TrackReverse;
            }
        }

        public float WheelAngularVelocity
        {
            get
            {
                return Roulette.Instance.Wheel.WorldAngularVelocity;
            }
        }
    }
}
