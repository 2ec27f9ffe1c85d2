/*
 * Answers UI-layout queries and turns game identifiers into display names. HtUIService is a single
 * instance reached through Get; GetUIInfo picks a button's collider by name, projects its bounds
 * through the camera from BaseUI, and stores the screen rectangle in the response. ID2Name holds
 * static lookup tables keyed by card-id prefix, game-type number, result number and format number,
 * and each name lookup returns a fallback name when the key is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Elrevex
{
    class HtUIService
    {
        /// <summary>
        /// Created as a static initializer, so Get never returns null.
        /// </summary>
        static HtUIService s_instance = new HtUIService();


        public static HtUIService Get()
        {
            return s_instance;
        }


        /// <summary>
        /// Helper method which takes the given bounds and converts it into a
        /// two point rect we can then pass to external callers. This rect is
        /// in screen coordinates, so for a 1080p resoultion, the y
        /// values will range from 0 to 1080.
        /// </summary>
        public Rect BoundsToScreenRect(Bounds bounds)
        {
            // Only the min and max corners at z = 0 are projected, so the bounds' depth is
            // ignored.
            Camera bnetCamera = BaseUI.Get().GetBnetCamera();

            Vector3 topLeft = bnetCamera.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
            Vector3 bottomRight = bnetCamera.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));

            // WorldToScreenPoint counts y upward from the bottom edge; subtracting from
            // Screen.height makes y count down from the top. Example: height 1080, top-left
            // projected at (100, 1000), bottom-right at (300, 950) gives x 100, y 80, width 200,
            // height 50.
            Rect rect = new Rect(
                topLeft.x,
                Screen.height - topLeft.y, 
                bottomRight.x - topLeft.x,
                topLeft.y - bottomRight.y
            );

            return rect;
        }

        public void GetUIInfo(RequestMsg req, ResponMsg rsp)
        {
            // Names are compared exactly and case-sensitively; any other name sets Result to false
            // and leaves GetUiInfo unset.
            if(req.GetUiInfo.Uiname == "MenuButton")
            {
                // The collider's world-space bounds stand in for the button's on-screen area.
                BoxCollider col = BnetBar.Get().m_menuButton.GetComponent<BoxCollider>();
                Rect rect = BoundsToScreenRect(col.bounds);

                ResponUIInfo(rsp, rect);
            }
            else if (req.GetUiInfo.Uiname == "FriendButton")
            {
                BoxCollider col = BnetBar.Get().m_friendButton.GetComponent<BoxCollider>();
                Rect rect = BoundsToScreenRect(col.bounds);

                ResponUIInfo(rsp, rect);
            }
            else
            {
                rsp.Result = false;
            }
        }

        /// <summary>
        /// Copies the four rectangle values into the response and marks it successful.
        /// </summary>
        void ResponUIInfo(ResponMsg rsp, Rect rect)
        {
            GetUIInfoRsp uiInfo = new GetUIInfoRsp { X = rect.x, Y = rect.y, Width = rect.width, Height = rect.height };
            rsp.GetUiInfo = uiInfo;
            rsp.Result = true;
        }
    }

    class ID2Name
    {
        /// <summary>
        /// Keys are the seven-character prefix that the lookups cut from a card id; each maps to
        /// the enum member of the same name.
        /// </summary>
        static Dictionary<string, HeroType> s_heroTypeMap = new Dictionary<string, HeroType> 
        { 
            { "HERO_01", HeroType.HERO_01 },
	        { "HERO_02", HeroType.HERO_02 },
	        { "HERO_03", HeroType.HERO_03 },
	        { "HERO_04", HeroType.HERO_04 },
	        { "HERO_05", HeroType.HERO_05 },
	        { "HERO_06", HeroType.HERO_06 },
	        { "HERO_07", HeroType.HERO_07 },
	        { "HERO_08", HeroType.HERO_08 },
	        { "HERO_09", HeroType.HERO_09 },
        };

        /// <summary>
        /// Same prefixes as the type map, each mapped to a display name.
        /// </summary>
        static Dictionary<string, string> s_heroNameMap = new Dictionary<string, string> 
        { 
            { "HERO_01", "战士" },
	        { "HERO_02", "萨满祭司" },
	        { "HERO_03", "潜行者" },
	        { "HERO_04", "圣骑士" },
	        { "HERO_05", "猎人" },
	        { "HERO_06", "德鲁伊" },
	        { "HERO_07", "术士" },
	        { "HERO_08", "法师" },
	        { "HERO_09", "牧师" },
        };

        public enum HeroType
        {
            HERO_UNKNOW = 0,
            HERO_01 = 1,
            HERO_02 = 2,
            HERO_03 = 3,
            HERO_04 = 4,
            HERO_05 = 5,
            HERO_06 = 6,
            HERO_07 = 7,
            HERO_08 = 8,
            HERO_09 = 9
        }

        /// <summary>
        /// Only seven of the enum values have names here; the rest fall back to the default in
        /// GetGameTypeName.
        /// </summary>
        static Dictionary<GameType, string> s_gameTypeNameMap = new Dictionary<GameType, string> 
        { 
            { GameType.GT_VS_AI, "AI" },
	        { GameType.GT_VS_FRIEND, "好友之间" },
	        { GameType.GT_TUTORIAL, "教程" },
	        { GameType.GT_RANKED, "天梯" },
	        { GameType.GT_ARENA, "竞技场" },
	        { GameType.GT_TAVERNBRAWL, "酒馆大乱斗" },
	        { GameType.GT_CASUAL, "休闲" }
        };

        /// <summary>
        /// Values are not in declaration order and skip numbers; GT_ARENA is 5 although it is
        /// declared after GT_CASUAL.
        /// </summary>
        public enum GameType
        {
            GT_UNKNOWN = 0,
            GT_VS_AI = 1,
            GT_VS_FRIEND = 2,
            GT_TUTORIAL = 4,
            GT_TEST = 6,
            GT_RANKED = 7,
            GT_CASUAL = 8,
            GT_ARENA = 5,
            GT_TAVERNBRAWL = 16,
            GT_TB_1P_VS_AI = 17,
            GT_TB_2P_COOP = 18,
            GT_LAST = 19
        }

        static Dictionary<int, string> s_gameResultNameMap = new Dictionary<int, string> {
            { 1, "胜" },
            { 2, "负" },
            { 3, "平" }
        };

        static Dictionary<int, string> s_formatTypeNameMap = new Dictionary<int, string> {
            { 1, "狂野" },
            { 2, "标准" }
        };

        public static string GetHeroName(string heroId)
        {
            string name;
            // Substring(0, 7) needs an id of at least seven characters, or it throws. Example: any
            // id beginning with HERO_03 resolves through the key HERO_03.
            if (s_heroNameMap.TryGetValue(heroId.Substring(0, 7), out name))
            {
                return name;
            }
            else
            {
                return "未知";
            }
        }

        public static HeroType GetHeroType(string heroId)
        {
            HeroType type;
            if (s_heroTypeMap.TryGetValue(heroId.Substring(0, 7), out type))
            {
                return type;
            }
            else
            {
                return HeroType.HERO_UNKNOW;
            }
        }

        public static string GetGameTypeName(int id)
        {
            string name;
            // Any int can be cast to the enum, so unnamed or out-of-range numbers simply miss the
            // map and return the fallback.
            if (s_gameTypeNameMap.TryGetValue((GameType)id, out name))
            {
                return name;
            }
            else
            {
                return "未知";
            }
        }

        public static string GetGameResultName(int result)
        {
            string name;
            if (s_gameResultNameMap.TryGetValue(result, out name))
            {
                return name;
            }
            else
            {
                return "未知";
            }
        }

        public static string GetFormatTypeName(int gameType, int formatType)
        {
            // 鬼知道为什么 gameType==5 的时候 formatType 不对
            if (gameType == 5) {
        		// The value 5 equals GT_ARENA above; in that case formatType is never looked at.
        		return "标准";
        	}

            string name;
            if (s_formatTypeNameMap.TryGetValue(formatType, out name))
            {
                return name;
            }
            else
            {
                return "未知";
            }
        }

        public static string GetHeroCardId(HeroType ht)
        {
            // Reverse lookup by linear scan over the type map; HERO_UNKNOW has no entry, so
            // passing it reaches the throw.
            foreach (KeyValuePair<string, HeroType> kp in s_heroTypeMap)
            {
                if (kp.Value == ht)
                {
                    return kp.Key;
                }
            }

            throw new Exception("GetHeroCardId: hero type error");
        }
    }
}
