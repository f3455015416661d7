/*
 * Holds a table's settings as typed properties over DependencyObject's keyed store. Each getter
 * calls GET with the property's key and a fallback value of the property's type, then casts the
 * result. Each setter stores through SET under the same key.
 */
using UnityEngine;
using hs.framework.data;
namespace GardeVio
{
    public class RoomInfo : DependencyObject
    {
        public string tableid
        {
            get
            {
                return (string)GET("tableid", string.Empty);
            }
            set
            {
                SET("tableid", value);
            }
        }
        public string sorttableid
        {
            get
            {
                return (string)GET("sorttableid", string.Empty);
            }
            set
            {
                // The value is stored with its second and third characters swapped, so "abcd" is
                // kept and read back as "acbd". A value shorter than three characters throws
                // IndexOutOfRangeException, and null throws NullReferenceException.
                char[] chars = value.ToCharArray();

                char temp = chars[1];
                chars[1] = chars[2];
                chars[2] = temp;

                SET("sorttableid", new string(chars));
            }
        }
        public int roomtype               //盲注类型
        {
            get
            {
                return (int)GET("roomtype", 0);
            }
            set
            {
                SET("roomtype", value);
            }
        }
        public long smallBlind            //盲注
        {
            get
            {
                // The fallback is 0L so that it unboxes to long. A boxed int cast straight to long
                // throws InvalidCastException, and the same holds for any value stored under these
                // keys with a different type.
                return (long)GET("smallBlind", 0L);
            }
            set
            {
                SET("smallBlind", value);
            }
        }
        public long minBuyIn            //最低带入筹码
        {
            get
            {
                return (long)GET("minBuyIn", 0L);
            }
            set
            {
                SET("minBuyIn", value);
            }
        }
        public long maxBuyIn            //最大带入筹码
        {
            get
            {
                return (long)GET("maxBuyIn", 0L);
            }
            set
            {
                SET("maxBuyIn", value);
            }
        }
        public int outstime               //操作超时时间
        {
            get
            {
                return (int)GET("outstime", 0);
            }
            set
            {
                SET("outstime", value);
            }
        }
        public int maxPos               //桌子最大人数
        {
            get
            {
                return (int)GET("maxPos", 0);
            }
            set
            {
                SET("maxPos", value);
            }
        }
        public int tablename               //桌子名
        {
            get
            {
                return (int)GET("tablename", 0);
            }
            set
            {
                SET("tablename", value);
            }
        }
        public int onlinenum               //当前在线人数
        {
            get
            {
                return (int)GET("onlinenum", 0);
            }
            set
            {
                SET("onlinenum", value);
            }
        }
    }
}
