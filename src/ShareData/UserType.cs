/*
 * Keeps the list of online users and tells registered observers about each add, update, remove or
 * clear through UserChangeBroadcast. Lookups by user ID, desk or seat, the ignore filters and the
 * sorts all work on that one shared list, and SearchSitNo derives a free seat from it. A second
 * part caches head sprites per user ID. LoadUserHeadIcon answers from the cache, or records a
 * pending request in reqDic and starts a web or file load. When the load completes,
 * RequestUserHeadCallback stores the sprite, falls back to a default icon, calls the requester and
 * clears the pending entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Tools;

namespace ShareData
{

    public class UserInfoModule : HNSingleton<UserInfoModule>, Common.IDestroy
    {
        /// <summary>
        /// Pending head request: the caller's callback plus the gender used to pick a default icon
        /// if loading yields no sprite.
        /// </summary>
        private class UserHeadRequestInfo
        {
            public CallBackArg<UserHeadBaseInfo> loadUserHeadCallback;
            public bool isBoy;
        }

        private CallBackArg<UserHeadBaseInfo> loadUserHeadCallback;

        public delegate void OnChanged(UserInfoCommand command, IUserInfo user);
        /// <summary>
        /// Multicast delegate built by AddObserver and RemoveObserver; it is null while no observer
        /// is registered.
        /// </summary>
        private OnChanged change;
        public void AddObserver(OnChanged e)
        {
            change += e;
        }

        public void RemoveObserver(OnChanged e)
        {
            change -= e;
        }
        public void UserChangeBroadcast(UserInfoCommand command, IUserInfo user)
        {
            if (change != null)
            {
                // Observers run before the log line, after the caller has already changed the
                // list.
                change(command, user);
            }
            // Clear broadcasts pass a null user, which is logged as the text null.
            string UserID = user == null ? "null" : user.UserID.ToString();
            string str_log = string.Format("UserInfoCommand:{0},user:{1}", command.ToString(), UserID);
            HNLogger.Log(str_log, "UserInfoModule", "UserChangeBroadcast");
        }


        private List<IUserInfo> _onlineUsers = new List<IUserInfo>();

        public int GetOnLineUserCount()
        {
            return _onlineUsers.Count;
        }

        public void ClearUser()
        {
            _onlineUsers.Clear();
            UserChangeBroadcast(UserInfoCommand.Clear, null);
        }

        public IUserInfo AddUser(IUserInfo user)
        {
            // There is no duplicate check: adding a user whose ID is already present gives two
            // entries, and FindUserIndex then only sees the first.
            _onlineUsers.Add(user);

            UserChangeBroadcast(UserInfoCommand.Add, user);
            return user;
        }

        public void RemoveUser(IUserInfo user)
        {
            int UserID = user.UserID;
            RemoveUser(UserID);
        }

        public void RemoveUser(int UserID)
        {
            int index = FindUserIndex(UserID);
            // FindUserIndex gives -1 for an unknown ID, so removing an absent user changes nothing
            // and broadcasts nothing.
            if (index >= 0 && index < GetOnLineUserCount())
            {
                IUserInfo user = _onlineUsers[index];
                _onlineUsers.RemoveAt(index);
                UserChangeBroadcast(UserInfoCommand.Remove, user);
            }
        }

        public IUserInfo GetUserByIndex(int index)
        {
            int nCount = GetOnLineUserCount();
            if (nCount == 0)
            {
                return null;
            }
            // Returns null when the list is empty or the index is at or past the end.
            if (index >= nCount)
            {
                return null;
            }
            return _onlineUsers[index];
        }

        public int FindUserIndex(int UserID)
        {
            // Returns the first match in list order, or -1 when no user has that ID.
            int i = _onlineUsers.FindIndex(user => {
                if (user.UserID == UserID)
                    return true;
                else
                    return false;
            });
            return i;
        }

        public IUserInfo FindUser(int UserID)
        {

            int i = FindUserIndex(UserID);
            if (i >= 0 && i < GetOnLineUserCount())
            {
                return _onlineUsers[i];
            }
            return null;
        }

        public IUserInfo FindUser(int deskNo, int station)
        {
            List<IUserInfo> _list = this.FindDeskUser(deskNo);
            if (_list != null && _list.Count > 0)
            {
                // Among the desk's users, picks the first whose LogicSeat equals station; returns
                // null when there is none.
                IUserInfo result = _list.Find(delegate (IUserInfo user)
                {
                    if (station == user.LogicSeat)
                    {
                        return true;
                    }
                    return false;
                });
                return result;
            }
            return null;
        }


        public List<IUserInfo> FindDeskUser(int DeskNo)
        {

            List<IUserInfo> list = _onlineUsers.FindAll(user => {
                // Users with DeskNo 255 are never returned, even when desk 255 is asked for.
                if (user.DeskNo == DeskNo && user.DeskNo != 255)
                    return true;
                else
                    return false;
            });
            return list;
        }

        public void UpdateUser(IUserInfo user)
        {
            int i = FindUserIndex(user.UserID);
            if (i >= 0 && i < GetOnLineUserCount())
            {
                // Replaces the stored object at the same index, so list order is kept; an unknown
                // ID falls through to AddUser, which broadcasts Add instead of Update.
                _onlineUsers[i] = user;
                UserChangeBroadcast(UserInfoCommand.Update, user);
            }
            else
            {
                AddUser(user);
            }
        }

        /// <summary>
        /// Keeps only the users whose IDs are not in the set, for example IDs {5} over users 3, 5, 7
        /// gives [3, 7].
        /// </summary>
        public List<IUserInfo> FindUsersIgnore(HashSet<int> userIDs)
        {
            List<IUserInfo> list = _onlineUsers.FindAll(user =>
            {
                if (!userIDs.Contains(user.UserID))
                    return true;
                else
                    return false;
            });
            return list;
        }


        public List<IUserInfo> FindUsersIgnore(int userID)
        {
            // Wraps the single ID in a set, so the result is every online user except that one.
            HashSet<int> userIDs = new HashSet<int>();
            userIDs.Add(userID);
            return FindUsersIgnore(userIDs);
        }

        public List<IUserInfo> FindGameUsers(int DeskNo)
        {

            List<IUserInfo> list = _onlineUsers.FindAll(user =>
            {
                // Same desk filter as FindDeskUser, but users in USER_WATCH_GAME are left out.
                if (user.UserState == UserState.USER_WATCH_GAME)
                    return false;
                if (DeskNo == user.DeskNo && user.DeskNo != 255)
                    return true;
                else
                    return false;
            });
            return list;
        }

        public void SortByVip()
        {
            // Sorts ascending by VipGrade with null entries first; List.Sort is not stable, so
            // users of equal grade may swap places.
            _onlineUsers.Sort((user1, user2) =>
            {
                if (user1 == null && user2 == null)
                {
                    return 0;
                }

                if (user1 == null)
                {
                    return -1;
                }

                if (user2 == null)
                {
                    return 1;
                }

                if (user1.VipGrade > user2.VipGrade)
                {
                    return 1;
                }
                else if (user1.VipGrade == user2.VipGrade)
                {
                    return 0;
                }
                else if (user1.VipGrade < user2.VipGrade)
                {
                    return -1;
                }
                return 1;
            });
        }

        public void SortByRank()
        {
            // Same ordering rules as SortByVip, keyed on RankGrade.
            _onlineUsers.Sort((user1, user2) =>
            {
                if (user1 == null && user2 == null)
                {
                    return 0;
                }

                if (user1 == null)
                {
                    return -1;
                }

                if (user2 == null)
                {
                    return 1;
                }

                if (user1.RankGrade > user2.RankGrade)
                {
                    return 1;
                }
                else if (user1.RankGrade == user2.RankGrade)
                {
                    return 0;
                }
                else if (user1.RankGrade < user2.RankGrade)
                {
                    return -1;
                }
                return 1;
            });
        }

        public void SortByMoney()
        {
            // Same ordering rules as SortByVip, keyed on Money.
            _onlineUsers.Sort((user1, user2) =>
            {
                if (user1 == null && user2 == null)
                {
                    return 0;
                }

                if (user1 == null)
                {
                    return -1;
                }

                if (user2 == null)
                {
                    return 1;
                }

                if (user1.Money > user2.Money)
                {
                    return 1;
                }
                else if (user1.Money == user2.Money)
                {
                    return 0;
                }
                else if (user1.Money < user2.Money)
                {
                    return -1;
                }
                return 1;
            });
        }

        public void SortByPoint()
        {
            // Same ordering rules as SortByVip, keyed on GamePoint.
            _onlineUsers.Sort((user1, user2) =>
            {
                if (user1 == null && user2 == null)
                {
                    return 0;
                }

                if (user1 == null)
                {
                    return -1;
                }

                if (user2 == null)
                {
                    return 1;
                }

                if (user1.GamePoint > user2.GamePoint)
                {
                    return 1;
                }
                else if (user1.GamePoint == user2.GamePoint)
                {
                    return 0;
                }
                else if (user1.GamePoint < user2.GamePoint)
                {
                    return -1;
                }
                return 1;
            });
        }

        public byte SearchSitNo(byte deskno, int maxPeople)
        {
            byte emptySits = 255;
            List<IUserInfo> friends = FindDeskUser(deskno);
            // One slot per seat, all starting as USER_illegal, which here marks a seat as free.
            UserState[] sits = new UserState[maxPeople];
            for (int i = 0; i < maxPeople; i++)
            {
                sits[i] = UserState.USER_illegal;
            }

            foreach (IUserInfo iUser in friends)
            {
                // Watchers and users in USER_illegal do not hold a seat.
                if (iUser.UserState != UserState.USER_WATCH_GAME && iUser.UserState != UserState.USER_illegal)
                {
                    sits[iUser.LogicSeat] = iUser.UserState;
                }
            }
            byte i2 = 0;
            // Returns the first free seat index: with maxPeople 4 and seats 0 and 2 taken, the
            // result is 1; if every seat is taken, the starting value 255 is returned.
            foreach (UserState state in sits)
            {
                if (state == UserState.USER_illegal)
                {
                    emptySits = i2;
                    break;
                }
                i2++;
            }
            return emptySits;
        }

        //释放
        void Destroy()
        {
            // Drops all observers and the user list; afterwards the list-based methods cannot be
            // used, because _onlineUsers is null.
            change = null;
            _onlineUsers.Clear();
            _onlineUsers = null;
        }

        public void DestroySelf()
        {
            Destroy();
        }
        //用户头像的定义
        private Dictionary<int, UserHeadBaseInfo> userHeads = new Dictionary<int, UserHeadBaseInfo>();

        /// <summary>
        /// Requests still in flight, keyed by user ID; an entry blocks further loads for that user
        /// until RequestUserHeadCallback removes it.
        /// </summary>
        private Dictionary<int, UserHeadRequestInfo> reqDic = new Dictionary<int, UserHeadRequestInfo>();

        public void UpdateOrAddHead(int userID, Sprite sprite)
        {
            if (userHeads.ContainsKey(userID))
            {
                // Updates the existing entry object in place, so anyone already holding it sees
                // the new sprite.
                userHeads[userID].sprite = sprite;
            }
            else
            {
                UserHeadBaseInfo u = new UserHeadBaseInfo();
                u.UserID = userID;
                u.sprite = sprite;
                userHeads.Add(userID, u);
            }
        }

        public Sprite GetDefaultIconSprite(bool isBoy)
        {
            string headIcon;
            if (isBoy)
            {
                // The boy and girl defaults are the sprites 0_1 and 0_0 from hall/others.
                headIcon = "0_1";
            }
            else
            {
                headIcon = "0_0";
            }
            Sprite sprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite(headIcon, "hall/others");
            return sprite;
        }


        private void RequestUserHeadCallback(Sprite sprite, object extParam)
        {
            // extParam is the boxed user ID passed by LoadUserHeadIcon, and reqDic must still hold
            // that ID because the indexer is read without a check.
            int userID = (int)extParam;
            UserHeadRequestInfo head = reqDic[userID];
            if (sprite == null)
            {
                sprite = GetDefaultIconSprite(head.isBoy);
            }
            // A new entry replaces any cached one, so, unlike UpdateOrAddHead, objects handed out
            // earlier keep their old sprite.
            UserHeadBaseInfo h = new UserHeadBaseInfo();
            h.UserID = userID;
            h.sprite = sprite;
            if (userHeads.ContainsKey(userID))
            {
                userHeads.Remove(userID);
            }
            userHeads.Add(userID, h);
            // Runs even when loading failed, with the default icon as the sprite.
            head.loadUserHeadCallback(h);
            if (reqDic.ContainsKey(userID))
            {
                reqDic.Remove(userID);
            }
        }

        /// <summary>
        /// 根据URL下载图片
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callback"></param>
        /// <param name="extParam"></param>
        /// <returns></returns>
        private IEnumerator LoadSprite(string url, CallBackArg<Sprite, object> callback, object extParam = null)
        {
            Sprite sprite = null;
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null && www.texture != null)
            {
                Texture2D tex = www.texture;
                // The sprite covers the whole downloaded texture, with its pivot at the
                // bottom-left corner.
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                
            }
            // Called on both success and failure; a failed or empty download passes a null sprite,
            // which RequestUserHeadCallback swaps for the default icon.
            callback(sprite, extParam);

        }


        /// <summary>
        /// 加载UserID的头像
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="LogoID">头像ID</param>
        /// <param name="isBoy">性别</param>
        /// <param name="callback">加载完成之后的回调</param>
        public void LoadUserHeadIcon(int UserID, int LogoID, bool isBoy, CallBackArg<UserHeadBaseInfo> callback, string headUrl)
        {
            //已经缓存过了
            if (userHeads.ContainsKey(UserID) && userHeads[UserID] != null && userHeads[UserID].sprite != null)
            {
                // A cache hit calls back at once, before this method returns.
                callback(userHeads[UserID]);
                return;
            }
            else if (reqDic.ContainsKey(UserID))
            {
                // A load for this user is already pending, so this caller's callback is not
                // registered and only the first requester is notified.
                return;
            }
            else
            {
                UserHeadRequestInfo q = new UserHeadRequestInfo();
                q.isBoy = isBoy;
                q.loadUserHeadCallback = callback;
                reqDic.Add(UserID, q);
            }

            //根据LogID判断是本地加载还是网络加载
            //第三方登录，logoid = 1
            if (!string.IsNullOrEmpty(headUrl) && LogoID == 1)
            {
                // Remote heads load through a coroutine run on HNFileTools.instance; the user ID
                // travels as extParam to RequestUserHeadCallback.
                HNFileTools.instance.StartCoroutine(LoadSprite(headUrl, new CallBackArg<Sprite,object>(RequestUserHeadCallback), UserID));
                return;
            }
            //自定义头像或系统头像
            string fileName = UserID + "_" + LogoID + ".png";
            string persistentDataFolderPath = Application.persistentDataPath + "/" + fileName;
            string downloadUrl = string.Format(HNSingleton<ClientPlat.WebConfig>.Instance.GetDownLoadImageURL(), fileName);
            HNFileTools.instance.StartLoadSprite(persistentDataFolderPath, downloadUrl, RequestUserHeadCallback, UserID);
        }

        /// <summary>
        /// 加载UserID的头像
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="callback">加载完成之后的回调</param>
        public void LoadUserHeadIcon(int UserID, CallBackArg<UserHeadBaseInfo> callback)
        {
            IUserInfo userInfo = null;
            // The player's own ID is resolved from PersonalData; any other ID must be in the
            // online list.
            if (UserID == PersonalData.Instance.UserInfo.UserID)
            {//查自己的信息
                userInfo = PersonalData.Instance.UserInfo as IUserInfo;
            }
            else
            {
                //查其他人信息
                userInfo = FindUser(UserID);
            }
            if (userInfo != null)
            {
                LoadUserHeadIcon(UserID, userInfo.LogoID, userInfo.IsBoy, callback, userInfo.HeadUrl);
            }
            else
            {
                // Unknown users get a null result rather than a default icon.
                callback(null);
            }
        }
    }

    /// <summary>
    /// Cache entry pairing a user ID with its head sprite.
    /// </summary>
    public class UserHeadBaseInfo
    {
        public Sprite sprite;
        public int UserID;
    }

}
