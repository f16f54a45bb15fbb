using System.Collections.Generic;
using Newtonsoft.Json;
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// Value-type properties in these models, such as int, long and enums, are always written
    /// because they cannot be null. NullValueHandling.Ignore only drops null strings, objects and
    /// lists.
    /// </summary>
    public class ActivateInfo
    {
        /// <summary>
        /// 商户激活码
        /// </summary>
        [JsonProperty("cdKey", NullValueHandling = NullValueHandling.Ignore)]
        public string CdKey { get; set; }

        /// <summary>
        /// 本地门店基础信息
        /// </summary>
        [JsonProperty("shopInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ShopBaseInfo ShopInfo { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static ActivateInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<ActivateInfo>(jsonStr, ConverterJSON.Settings);
    }

    public class ActivateRequest
    {
        /// <summary>
        /// 激活对象信息
        /// </summary>
        [JsonProperty("activateInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ActivateInfo ActivateInfo { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static ActivateRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<ActivateRequest>(jsonStr, ConverterJSON.Settings);
    }

    public class AiMarkRequest
    {
        /// <summary>
        /// 打标的商品信息
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public PluInfo Plu { get; set; }

        /// <summary>
        /// 打标的商品自定义信息
        /// </summary>
        [JsonProperty("pluSaleInfo", NullValueHandling = NullValueHandling.Ignore)]
        public PluSaleInfo PluSaleInfo { get; set; }

        /// <summary>
        /// 打标的本次交易识别id
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 打标类型
        /// </summary>
        [JsonProperty("markType", NullValueHandling = NullValueHandling.Ignore)]
        public MarkType MarkType { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static AiMarkRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<AiMarkRequest>(jsonStr, ConverterJSON.Settings);
    }

    /// <summary>
    /// MatchIndex counts from 1; 0 means the weight never became stable. PluList holds only entries
    /// above 0.5 confidence, highest first.
    /// </summary>
    public class AiMatchingReply
    {
        /// <summary>
        /// 公共返回值
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 匹配时检测请求
        /// </summary>
        [JsonProperty("aiMatchingRequest", NullValueHandling = NullValueHandling.Ignore)]
        public AiMatchingRequest AiMatchingRequest { get; set; }

        /// <summary>
        /// 第几次识别为正确 从1开始编号 0表示没有检测稳定
        /// </summary>
        [JsonProperty("matchIndex", NullValueHandling = NullValueHandling.Ignore)]
        public long MatchIndex { get; set; }

        /// <summary>
        /// 本次交易识别id
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 匹配的商品信息列表 【置信度大于0.5】【按照置信度从大到小排序】
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static AiMatchingReply FromJson(string jsonStr) => JsonConvert.DeserializeObject<AiMatchingReply>(jsonStr, ConverterJSON.Settings);
    }

    public class AiMatchingRequest
    {
        /// <summary>
        /// 本次返回匹配商品数量的最大个数
        /// </summary>
        [JsonProperty("maxNum", NullValueHandling = NullValueHandling.Ignore)]
        public int MaxNum { get; set; }

        /// <summary>
        /// 商品称重重量
        /// </summary>
        [JsonProperty("weight", NullValueHandling = NullValueHandling.Ignore)]
        public int Weight { get; set; }

        /// <summary>
        /// 当前重量稳定状态
        /// </summary>
        [JsonProperty("stable", NullValueHandling = NullValueHandling.Ignore)]
        public WeightStatusType Stable { get; set; }

        /// <summary>
        /// 状态匹配时的匹配方式
        /// </summary>
        [JsonProperty("matchType", NullValueHandling = NullValueHandling.Ignore)]
        public MatchingType MatchType { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static AiMatchingRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<AiMatchingRequest>(jsonStr, ConverterJSON.Settings);
    }

    public class CameraAreaInfo
    {
        /// <summary>
        /// 摄像头视野副中的商品位置信息
        /// 左下x坐标
        /// </summary>
        [JsonProperty("leftBottomX", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftBottomX { get; set; }

        /// <summary>
        /// 左下y坐标
        /// </summary>
        [JsonProperty("leftBottomY", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftBottomY { get; set; }

        /// <summary>
        /// 左上x坐标
        /// </summary>
        [JsonProperty("leftTopX", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftTopX { get; set; }

        /// <summary>
        /// 左上坐标y
        /// </summary>
        [JsonProperty("leftTopY", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftTopY { get; set; }

        /// <summary>
        /// 右上x坐标
        /// </summary>
        [JsonProperty("rightTopX", NullValueHandling = NullValueHandling.Ignore)]
        public int RightTopX { get; set; }

        /// <summary>
        /// 右上y坐标
        /// </summary>
        [JsonProperty("rightTopY", NullValueHandling = NullValueHandling.Ignore)]
        public int RightTopY { get; set; }

        /// <summary>
        /// 右下x坐标
        /// </summary>
        [JsonProperty("rightBottomX", NullValueHandling = NullValueHandling.Ignore)]
        public int RightBottomX { get; set; }

        /// <summary>
        /// 右下y坐标
        /// </summary>
        [JsonProperty("rightBottomY", NullValueHandling = NullValueHandling.Ignore)]
        public int RightBottomY { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static CameraAreaInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<CameraAreaInfo>(jsonStr, ConverterJSON.Settings);
    }

    public class CameraInfo
    {
        /// <summary>
        /// 摄像头唯一id
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public long Id { get; set; }

        /// <summary>
        /// 摄像头名称
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// 摄像头符号链接
        /// </summary>
        [JsonProperty("symbolicLink", NullValueHandling = NullValueHandling.Ignore)]
        public string SymbolicLink { get; set; }

        /// <summary>
        /// 摄像头位置信息
        /// </summary>
        [JsonProperty("locationInfo", NullValueHandling = NullValueHandling.Ignore)]
        public string LocationInfo { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static CameraInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<CameraInfo>(jsonStr, ConverterJSON.Settings);
    }

    public class CorrectStudyDataRequest
    {
        /// <summary>
        /// 矫正学习的数据的本次交易识别id
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 被矫正的的商品列表，这些商品将会进行学习
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static CorrectStudyDataRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<CorrectStudyDataRequest>(jsonStr, ConverterJSON.Settings);
    }

    public class DeletePluDataRequest
    {
        /// <summary>
        /// 被删除的的商品列表
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static DeletePluDataRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<DeletePluDataRequest>(jsonStr, ConverterJSON.Settings);
    }

    public class EditShopInfoRequest
    {
        /// <summary>
        /// 编辑后的门店信息
        /// </summary>
        [JsonProperty("shopInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ShopBaseInfo ShopInfo { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static EditShopInfoRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<EditShopInfoRequest>(jsonStr, ConverterJSON.Settings);
    }

    /// <summary>
    /// Corner coordinates in CameraAreaInfo lie within 0..TotalWidth and 0..TotalHeight of the
    /// camera image.
    /// </summary>
    public class GetCameraAreaReply
    {
        /// <summary>
        /// 公共返回值
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 视野范围内的商品的空间位置信息 【0 &lt;= x &lt;= 摄像头图片宽度】【0 &lt;= y &lt;= 摄像头图片高度】
        /// </summary>
        [JsonProperty("cameraAreaInfo", NullValueHandling = NullValueHandling.Ignore)]
        public CameraAreaInfo CameraAreaInfo { get; set; }

        /// <summary>
        /// 摄像头图片宽度
        /// </summary>
        [JsonProperty("totalWidth", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalWidth { get; set; }

        /// <summary>
        /// 摄像头图片长度
        /// </summary>
        [JsonProperty("totalHeight", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalHeight { get; set; }

        /// <summary>
        /// 摄像头拍摄范围描述信息（在摄像头视野副中建议的放置商品位置区域）
        /// </summary>
        [JsonProperty("cameradescription", NullValueHandling = NullValueHandling.Ignore)]
        public string Cameradescription { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static GetCameraAreaReply FromJson(string jsonStr) => JsonConvert.DeserializeObject<GetCameraAreaReply>(jsonStr, ConverterJSON.Settings);
    }

    public class GetCameraListReply
    {
        /// <summary>
        /// 公共返回值
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 当前使用的摄像头
        /// </summary>
        [JsonProperty("selectedCamera", NullValueHandling = NullValueHandling.Ignore)]
        public CameraInfo SelectedCamera { get; set; }

        /// <summary>
        /// 当前主机可用的摄像头列表
        /// </summary>
        [JsonProperty("cameraList", NullValueHandling = NullValueHandling.Ignore)]
        public List<CameraInfo> CameraList { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static GetCameraListReply FromJson(string jsonStr) => JsonConvert.DeserializeObject<GetCameraListReply>(jsonStr, ConverterJSON.Settings);
    }

    public class GetCameraStreamReply
    {
        /// <summary>
        /// 公共返回值
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 摄像头当前视野的一帧图像数据 【bgra格式数据】
        /// </summary>
        [JsonProperty("imgData", NullValueHandling = NullValueHandling.Ignore)]
        public byte[] ImgData { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static GetCameraStreamReply FromJson(string jsonStr) => JsonConvert.DeserializeObject<GetCameraStreamReply>(jsonStr, ConverterJSON.Settings);
    }

    /// <summary>
    /// 打标类型
    /// </summary>
    public enum MarkType
    {
    }

    /// <summary>
    /// 匹配方式
    /// </summary>
    public enum MatchingType
    {
    }

    public class PluInfo
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static PluInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<PluInfo>(jsonStr, ConverterJSON.Settings);
    }

    public class PluSaleInfo
    {
        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static PluSaleInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<PluSaleInfo>(jsonStr, ConverterJSON.Settings);
    }

    public class PluSyncRequest
    {
        /// <summary>
        /// 同步的商品列表
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static PluSyncRequest FromJson(string jsonStr) => JsonConvert.DeserializeObject<PluSyncRequest>(jsonStr, ConverterJSON.Settings);
    }

    public class PublicReply
    {
        /// <summary>
        /// 返回码
        /// </summary>
        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public ReplyCodeType Code { get; set; }

        /// <summary>
        /// 返回信息
        /// </summary>
        [JsonProperty("msg", NullValueHandling = NullValueHandling.Ignore)]
        public string Msg { get; set; }

        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static PublicReply FromJson(string jsonStr) => JsonConvert.DeserializeObject<PublicReply>(jsonStr, ConverterJSON.Settings);
    }

    /// <summary>
    /// 返回码类型
    /// </summary>
    public enum ReplyCodeType
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 参数错误
        /// </summary>
        ErrParams,
        /// <summary>
        /// 未知错误
        /// </summary>
        ErrUnknown
    }

    public class ShopBaseInfo
    {
        /// <summary>
        /// 指定属性格式化输出
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ToJson();

        /// <summary>
        /// 对象属性json序列化
        /// </summary>
        /// <returns></returns>
        public virtual string ToJson() => JsonConvert.SerializeObject(this, ConverterJSON.Settings);

        /// <summary>
        /// json反序列化
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static ShopBaseInfo FromJson(string jsonStr) => JsonConvert.DeserializeObject<ShopBaseInfo>(jsonStr, ConverterJSON.Settings);
    }

    /// <summary>
    /// 重量稳定状态
    /// </summary>
    public enum WeightStatusType
    {
        /// <summary>
        /// 不稳定
        /// </summary>
        Unstable = 0,
        /// <summary>
        /// 稳定
        /// </summary>
        Stable = 1
    }
}
