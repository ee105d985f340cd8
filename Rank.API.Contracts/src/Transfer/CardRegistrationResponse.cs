/*
 * Response to a card registration, carrying the form URL, query string and type alongside the
 * inherited Token. Its properties store values directly, with no change checks or notifications.
 */
using System;

namespace Rank.API.Contracts.Transfer
{
    public class CardRegistrationResponse : Response
    {
        private string _formUrl;
        private string _queryString;
        private string _type;

        public string FormUrl
        {
            get => _formUrl;
            set => _formUrl = value;
        }

        public string QueryString
        {
            get => _queryString;
            set => _queryString = value;
        }

        public string Type
        {
            get => _type;
            set => _type = value;
        }
    }
}
