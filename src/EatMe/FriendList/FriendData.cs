using System;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace EatMe.FriendList
{
    /// <summary>
    /// One friend: found through a social network (Facebook, Google Play or Game Center) and, once
    /// the server has validated the id, known as a player with online, game and gift state.
    /// </summary>
    public class FriendData
    {
        public enum FriendType
        {
            // A friend the game's server sends, of no social network.
            Game,
            FaceBook,
            PlayService,
            GameCenter
        }

        public enum FriendStatus
        {
            Offline,
            Online
        }

        public long PlayerId;
        public string Name;
        public string SocialNetworkId;
        public string ImageUrl;
        public Texture2D Image;
        public int GameCount;
        public int Trophies;
        public FriendType Type;

        public bool Online;
        /// <summary>
        /// The server has matched this friend to a player (it gave the player id).
        /// </summary>
        public bool ServerValidatedFriend
        {
            get { return PlayerId > 0; }
        }
        public bool SentToServerForValidation;
        public bool HasNotifiedInLast24h;

        /// <summary>
        /// Play-with-friends state, and the host the friend plays with.
        /// </summary>
        public PWF_STATE pwfState;
        public long pwfHostId;

        /// <summary>
        /// Local time the friend's current game ends; DateTime.MinValue when not in a game.
        /// </summary>
        public DateTime endTimeStamp;

        /// <summary>
        /// Local time from which a gift may be sent to this friend again.
        /// </summary>
        public DateTime mayGiveGiftTimestamp;

        public bool IsOnline
        {
            get { return Online; }
        }

        public bool InGame
        {
            get { return endTimeStamp > DateTime.Now; }
        }

        public FriendStatus Status
        {
            get { return Online ? FriendStatus.Online : FriendStatus.Offline; }
        }

        /// <summary>
        /// Seconds left in the friend's current game, 0 when not in a game.
        /// </summary>
        public int timeRemainInSec
        {
            get { return InGame ? (int) (endTimeStamp - DateTime.Now).TotalSeconds : 0; }
        }

        /// <summary>
        /// True for friends of the platform's social service (Google Play, Game Center), false for
        /// Facebook friends.
        /// </summary>
        public bool IsSocialFriendType
        {
            get { return Type == FriendType.PlayService || Type == FriendType.GameCenter; }
        }

        public bool IsSendGiftAvailable
        {
            get { return DateTime.Now >= mayGiveGiftTimestamp; }
        }

        /// <summary>
        /// Takes the id, name and picture of a friend from the platform's social service.
        /// </summary>
        public void UpdateSocialFriendData(IUserProfile profile)
        {
            SocialNetworkId = profile.id;
            Name = profile.userName;
            Image = profile.image;
            Type = Application.platform == RuntimePlatform.IPhonePlayer ? FriendType.GameCenter : FriendType.PlayService;
        }
    }
}
