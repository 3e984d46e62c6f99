using System;

namespace BRAMETIA
{
    public class NC2GCConfig
    {
        /// <summary>
        /// Shared mutable instance; any change to its fields affects every caller that uses
        /// Default.
        /// </summary>
        public static NC2GCConfig Default = new NC2GCConfig()
        {
            MoveSpeed = 80,
            PrintSpeed = 50,
            FirstLayerSpeed = 30,
            Flow = 1.2,
            NozzleDiameter = 0.6,
            FilamentDiameter = 1.75,
            LayerHeight = 0.4,
            NozzleTemperature = 210,

            FanStartLayer = 5,
            FanSpeedMaintainLayer = 10,

            ModelHeight = 28,
            ModelThickness = 0.4M,

            IsPreExture = true, //提前出丝
            HasSupport = false,
            SupportHeight = 1, //支撑高度
            AirGap = 0.15, //空气间隙
            StraightHeight = 5,

            SupportIntervalLength = 50, //支撑间隔
            HasRetreat = true,
            RetreatSpeed = 55,
            RetreatLength = 5, //回抽长度
            RetreatCompensation = 0.2, //回抽补偿
            RetreatZ = 0,

            IsFilamentChanged = true,
            FilamentChange1 = 10,
            FilamentChange2 = 18,

            PreExtrusionLength = 5, //预挤出长度
            ChangeRetreatLength = 100, //换料回抽长度
            SpeedOfChangeFilament = 55, //换料回抽的速度
            ExtrusionLengthAfterChangeFilament = 130, //换料之后挤出长度
            ExtrusionSpeedAfterChangeFilament = 20,
            SpeedAfterChangeFilament = 30,

            MaxX = 130,
            MaxY = 130,
            MaxZ = 130,

            PositionOffsetX = -100, //水平位置偏移
            PositionOffsetY = -150, //水平位置偏移
            StartGCode = @"
M109 S{NozzleTemperature}
G21
G90
M82
M107
G28 X0 Y0
G28 Z0
G92 E0",

            EndGCode = @"G91
G1 Z+10
G28 X0 Y0",

            BottomType = BottomType.Brim,
            BottomGridSize = 10,
            BrimCount = 3, //裙边圈数
            BrimOffset = 0.4, //裙边偏移
            IsBevel = false,
            BevelOffset = 3, //斜切量
            HasSlot = true,
            SlotHeight = 4,
            SlotOffset = 0.4, //开缝偏移

            ChangeStartGCode = @"
M109 S{NozzleTemperature}
G21
G90
M82
M107
G28 X0 Y0
G28 Z0
G92 A0
G92 B0",
            ChangeEndGCode = @"G91
G0 Z+10
G28 X0 Y0",

            FilamentChange = new int[] { 2, 3, 4 },
        };

        /// <summary>
        /// 移动速度
        /// </summary>
        public int MoveSpeed;
        /// <summary>
        /// 打印速度
        /// </summary>
        public int PrintSpeed;
        /// <summary>
        /// 挤出系数
        /// </summary>
        public double Flow;
        /// <summary>
        /// 喷头直径
        /// </summary>
        public double NozzleDiameter;
        /// <summary>
        /// 耗材直径
        /// </summary>
        public double FilamentDiameter;
        /// <summary>
        /// 层高
        /// </summary>
        public double LayerHeight;
        /// <summary>
        /// 喷头温度
        /// </summary>
        public double NozzleTemperature;

        /// <summary>
        /// 初始风扇速度
        /// </summary>
        public double InitialFanSpeed;
        /// <summary>
        /// 风扇递增速度
        /// </summary>
        public double DeltaFanSpeed;
        /// <summary>
        /// Upper bound for the fan speed, alongside InitialFanSpeed and DeltaFanSpeed.
        /// </summary>
        public double FanSpeedMax;
        /// <summary>
        /// 风扇开启层数
        /// </summary>
        public int FanStartLayer;
        /// <summary>
        /// 风扇最大速度层数
        /// </summary>
        public int FanSpeedMaintainLayer;

        public double ModelHeight;
        /// <summary>
        /// Held as decimal, unlike the other sizes, which are double.
        /// </summary>
        public decimal ModelThickness;
        /// <summary>
        /// 切线角
        /// </summary>
        public int TangentTheta;

        public bool IsPreExture;
        /// <summary>
        /// 有支撑
        /// </summary>
        public bool HasSupport;
        /// <summary>
        /// 支撑高度
        /// </summary>
        public double SupportHeight;
        /// <summary>
        /// 空气间隙
        /// </summary>
        public double AirGap;
        public double StraightHeight;

        /// <summary>
        /// 支撑间隔距离
        /// </summary>
        public int SupportIntervalLength;

        public int RetreatSpeed;
        /// <summary>
        /// 回抽长度
        /// </summary>
        public double RetreatLength;
        /// <summary>
        /// 回抽补偿
        /// </summary>
        public double RetreatCompensation;
        /// <summary>
        /// 有回抽
        /// </summary>
        public bool HasRetreat;
        /// <summary>
        /// 回抽Z轴长度
        /// </summary>
        public double RetreatZ;

        public DirectionOfTail DirectionOfInnerTail;
        public DirectionOfTail DirectionOfExteriorTail;

        /// <summary>
        /// 是否换料
        /// </summary>
        public bool IsFilamentChanged;
        /// <summary>
        /// 换料高度
        /// </summary>
        public double FilamentChange1;
        /// <summary>
        /// 换料高度
        /// </summary>
        public double FilamentChange2;

        /// <summary>
        /// Unlike FilamentChange1 and FilamentChange2, this holds integers, with {2, 3, 4} as the
        /// default.
        /// </summary>
        public int[] FilamentChange;

        /// <summary>
        /// 预挤出量长度
        /// </summary>
        public double PreExtrusionLength;
        /// <summary>
        /// 换料回抽长度
        /// </summary>
        public double ChangeRetreatLength;
        /// <summary>
        /// 换料速度
        /// </summary>
        public int SpeedOfChangeFilament;
        /// <summary>
        /// 换料完成之后立即挤出长度
        /// </summary>
        public double ExtrusionLengthAfterChangeFilament;
        public int ExtrusionSpeedAfterChangeFilament;
        public int SpeedAfterChangeFilament;

        /// <summary>
        /// 尾料长度
        /// </summary>
        public double TailLength;

        public double MaxX;
        public double MaxY;
        public double MaxZ;
        /// <summary>
        /// Placeholders such as {NozzleTemperature} are replaced with the field of the same name
        /// when the start block is written.
        /// </summary>
        public string StartGCode;
        public string EndGCode;

        /// <summary>
        /// 水平位置偏移
        /// </summary>
        public double PositionOffsetX;
        /// <summary>
        /// 水平位置偏移
        /// </summary>
        public double PositionOffsetY;

        /// <summary>
        /// Picks which bottom is written: the grid writer only runs for Grid, and distance supports
        /// only for Distance.
        /// </summary>
        public BottomType BottomType;
        public double BottomGridSize;
        public double FirstLayerSpeed;


        public int BrimCount;
        public double BrimOffset;

        public bool IsBevel;
        public double BevelOffset;

        public bool HasSlot;
        public double SlotHeight;
        public double SlotOffset;

        /// <summary>
        /// 换料开始G代码
        /// </summary>
        public string ChangeStartGCode;
        /// <summary>
        /// 换料结束G代码
        /// </summary>
        public string ChangeEndGCode;

        /// <summary>
        /// 获取挤出长度
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public double GetExtrusionLength(double distance)
        {
            // Filament length fed for a bead of nozzle width by layer height, scaled by Flow and
            // divided by the squared filament diameter with no pi factor. With 0.6, 0.4, Flow 1.2,
            // distance 10 and 1.75: 2.88 / 3.0625 = 0.94041.
            return Math.Round((NozzleDiameter * LayerHeight * distance * Flow) / Math.Pow(FilamentDiameter, 2), 5);//体积 = 喷头面积 * 层高 * 长度 / 丝材横断面积
        }

        /// <summary>
        /// 校验和
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int Checksum(string code)
        {
            // XOR of every character, masked to 0..255; an empty string gives 0.
            int csum = 0;
            for (int i = 0; i < code.Length; ++i)
            {
                csum ^= code[i];
            }
            csum &= 0xff;
            return csum;
        }
    }
}
