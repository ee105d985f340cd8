// Stands in for Donky's registration API (Donky.Core.Registration): the user registered on this
// device and the tags the user has opted into, kept in memory.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Donky.Core.Registration
{
    public class RegistrationController
    {
        private readonly object _lock = new object();
        private readonly List<TagOption> _tags = new List<TagOption>();
        private UserDetails _userDetails = new UserDetails();
        private DeviceDetails _deviceDetails = new DeviceDetails();

        public Task<RegistrationDetails> GetRegistrationDetailsAsync()
        {
            lock (_lock)
                return Task.FromResult(new RegistrationDetails { UserDetails = _userDetails, DeviceDetails = _deviceDetails });
        }

        /// <summary>
        /// Replaces the registered user; a null device leaves the device details as they are.
        /// </summary>
        public Task<ApiResult> UpdateRegistrationDetailsAsync(UserDetails userDetails, DeviceDetails deviceDetails)
        {
            lock (_lock)
            {
                _userDetails = userDetails;
                if (deviceDetails != null)
                    _deviceDetails = deviceDetails;
            }
            return Task.FromResult(new ApiResult { IsSuccess = true });
        }

        /// <summary>
        /// Copies of the tags the network offers, each with whether the user has selected it.
        /// </summary>
        public Task<List<TagOption>> GetTagsAsync()
        {
            lock (_lock)
                return Task.FromResult(_tags.Select(t => new TagOption { Value = t.Value, IsSelected = t.IsSelected }).ToList());
        }

        /// <summary>
        /// Saves the selection of each offered tag; values the network does not offer are ignored.
        /// </summary>
        public Task<ApiResult> SetTagsAsync(List<TagOption> tags)
        {
            lock (_lock)
            {
                foreach (var tag in _tags)
                {
                    var given = tags.FirstOrDefault(t => t.Value == tag.Value);
                    if (given != null)
                        tag.IsSelected = given.IsSelected;
                }
            }
            return Task.FromResult(new ApiResult { IsSuccess = true });
        }

        internal void OfferTags(IEnumerable<string> values)
        {
            lock (_lock)
            {
                foreach (var value in values)
                {
                    if (_tags.All(t => t.Value != value))
                        _tags.Add(new TagOption { Value = value });
                }
            }
        }
    }

    public class RegistrationDetails
    {
        public UserDetails UserDetails { get; set; }

        public DeviceDetails DeviceDetails { get; set; }
    }

    public class UserDetails
    {
        public string UserId { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Details of the device; the app passes none.
    /// </summary>
    public class DeviceDetails
    {
    }

    public class TagOption
    {
        public string Value { get; set; }

        public bool IsSelected { get; set; }
    }
}
