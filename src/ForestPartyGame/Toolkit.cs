/*
 * Helpers shared through the HNSingleton instance: logging when a state is entered, a reflection
 * dump of an object's public fields, and conversions between wheel positions, send-lamp numbers
 * and bet-area codes.
 */
using System.Collections;
using System.Reflection;
using System.Text;
using Tools;

namespace ForestPartyGame
{
    /// <summary>
    /// 工具：日志打印，转盘位置和区域的换算
    /// </summary>
    public class Toolkit : HNSingleton<Toolkit>
    {
        public void PrintEnterState(object state)
        {
            HNLogger.Log("进入状态:" + state.GetType().Name, "Toolkit", "PrintEnterState");
        }

        /// <summary>
        /// 把结构体的各字段打印成一行
        /// </summary>
        public string Print(object obj)
        {
            StringBuilder sb = new StringBuilder(obj.GetType().Name);
            // Only public instance fields are listed, and properties are left out; collections
            // other than strings print as name=[1,2,3].
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(obj);
                sb.Append(' ').Append(f.Name).Append('=');
                if (value is IEnumerable && !(value is string))
                {
                    StringBuilder items = new StringBuilder();
                    foreach (object item in (IEnumerable)value)
                    {
                        items.Append(items.Length > 0 ? "," : "").Append(item);
                    }
                    sb.Append('[').Append(items).Append(']');
                }
                else
                {
                    sb.Append(value);
                }
            }
            return sb.ToString();
        }

        public int ByteToInt(byte b)
        {
            return b;
        }

        /// <summary>
        /// 转盘24个位置，对面的位置
        /// </summary>
        public int GetOppositePosition(int position)
        {
            // Example: position 5 gives 17, and 20 gives 8.
            return (position + 12) % 24;
        }

        /// <summary>
        /// 送灯数字在转盘上的位置：数字n在位置n
        /// </summary>
        public int NumToPosition(int num)
        {
            // Example: 25 gives 1.
            return num % 24;
        }

        /// <summary>
        /// 动物和颜色对应的下注区域：兔子0-2，猴子3-5，熊猫6-8，狮子9-11，每个动物依次为红、绿、黄
        /// </summary>
        public int ToAreaCode(Animal animal, ColorType colortype)
        {
            // Enum value 1 maps to index 0, and the % 4 wraps larger values.
            int animalIndex = ((byte)animal - 1) % 4;
            int colorIndex = 0;
            switch (colortype)
            {
                case ColorType.red:
                    colorIndex = 0;
                    break;
                case ColorType.green:
                    colorIndex = 1;
                    break;
                case ColorType.yellow:
                    colorIndex = 2;
                    break;
            }
            // Example: an animal with enum value 2 and green gives 1 * 3 + 1 = 4; a colour other
            // than the three listed counts as red.
            return animalIndex * 3 + colorIndex;
        }
    }
}
