/*
 * Maps the @BOY_SBO_PARTNER user table to objects through B1Table and B1Field attributes, one
 * column per property; the setters are private, so outside code fills values through the
 * three-argument constructor.
 */
using SBO.QuariFen;

namespace SBO.QuariFen.Model
{
    [B1Table("@BOY_SBO_PARTNER")]
    public class PartnerInformation : IB1Object
    {
        /// <summary>
        /// The partner code
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        /// The partner name
        /// </summary>
        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// The partner email
        /// </summary>
        [B1Field("U_BOY_EMAIL")]
        public string Email { get; private set; }

        /// <summary>
        /// Leaves Code, Name and Email null.
        /// </summary>
        public PartnerInformation()
        {
            
        }

        public PartnerInformation(string code, string name, string email)
        {
            Code = code;
            Name = name;
            Email = email;
        }
    }
}
