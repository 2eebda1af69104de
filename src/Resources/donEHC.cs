/*
 * A plain data holder with a public getter and setter on each property, so a deserializer can fill
 * it by property name; it has no logic of its own.
 */
namespace medicine.Resources
{
    /// <summary>
    /// One line of a hospital prescription, as the hospital's service sends it.
    /// </summary>
    public class donEHC
    {
        public string cchn { get; set; }
        public string departmentname { get; set; }
        public int khoachucnangid { get; set; }
        public string nhanviencode { get; set; }
        public string nhanvienname { get; set; }
        public string patientaddress { get; set; }
        public string patientcode { get; set; }
        public string patientname { get; set; }
        public int patientrecordid { get; set; }
        public string servicecode { get; set; }
        public string servicename { get; set; }
        public int serviceid { get; set; }
        public string serviceunit { get; set; }
        public string thuoc_huongdansudung { get; set; }
        /// <summary>
        /// A double, so fractional quantities are kept.
        /// </summary>
        public double thuoc_soluong { get; set; }
        public int userid_bacsi { get; set; }
    }
}
