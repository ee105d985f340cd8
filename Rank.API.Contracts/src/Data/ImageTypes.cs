/*
 * Roles an image can play on screen, serialized as data contract members.
 */
using System.Runtime.Serialization;

namespace Rank.API.Contracts.Data
{
    [DataContract]
	public enum ImageTypes
	{
		[EnumMember]
		BackGroundImage,
		[EnumMember]
		GalleryImage,
		[EnumMember]
		ListImage
    }
}
