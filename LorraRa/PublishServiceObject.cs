/*
 * Wraps one PublishingServiceWse client so callers work with PublishedFile objects. ToContent
 * copies a file into the service's Content shape before each call, and ToPublishedFile copies
 * service items back. Publish, update and delete run asynchronously and pass the PublishedFile as
 * the call's user state, so each completion handler hands that same object back with the service's
 * returned reference. Authorisationobject must be set before any user call, because every call
 * reads the user and session IDs from it. All completion handlers share Failed: any error counts
 * as failure, but only a SoapException reaches OnAuthorisationException.
 */
using System;
using System.ComponentModel;
using System.Web.Services.Protocols;
using Melvefen.Published;
using Melvefen.WebServices;
using LorraRa.PublishingService;

namespace LorraRa
{
    /// <summary>
    /// Publishes, updates, unpublishes and deletes the signed-in user's items through the publishing
    /// service and reports each result by its event. A fault from the service is raised as
    /// OnAuthorisationException with the fault's message.
    /// </summary>
    public class PublishServiceObject
    {
        /// <summary>
        /// Success tells listeners whether WebReference is the service's new result or the file's
        /// existing reference.
        /// </summary>
        public delegate void PublishingCompleteHandler(object source, EventArgs e, PublishedFile pf, long WebReference, bool Success);
        public delegate void UpdatingCompleteHandler(object source, EventArgs e, PublishedFile pf, long WebReference);
        public delegate void DeletionCompleteHandler(object source, EventArgs e, PublishedFile pf, long WebReference);
        public delegate void UpdateLocalContentHandler(object sender, PublishedFile pf);

        public event PublishingCompleteHandler PublishingComplete;
        public event UpdatingCompleteHandler UpdatingComplete;
        public event DeletionCompleteHandler DeletionComplete;
        public event UpdateLocalContentHandler UpdateLocalContent;
        public event StringEventHandler OnAuthorisationException;

        /// <summary>
        /// Every call made through this object uses this one client, so the credential and policy
        /// set through Authorisationobject apply to all of them.
        /// </summary>
        private PublishingServiceWse PublishService = new PublishingServiceWse();

        public PublishServiceObject()
        {
            // The handlers are attached once here, and the client's async methods raise these
            // events when their calls finish.
            PublishService.PublishContentCompleted += new PublishContentCompletedEventHandler(OnPublishContentCompleted);
            PublishService.UpdateContentCompleted += new UpdateContentCompletedEventHandler(OnUpdateContentCompleted);
            PublishService.DeleteContentCompleted += new DeleteContentCompletedEventHandler(OnDeleteContentCompleted);
        }

        private AuthorisationObject _authorisationobject;
        public AuthorisationObject Authorisationobject
        {
            get { return _authorisationobject; }
            // Assigning null throws because value.Token is read at once. Each assignment applies
            // the token and the "usernameTokenSecurity" policy to the shared client again.
            set
            {
                _authorisationobject = value;
                PublishService.SetClientCredential(value.Token);
                PublishService.SetPolicy("usernameTokenSecurity");
            }
        }

        public void PublishFile(PublishedFile pf)
        {
            // The Content is a fresh copy built now, so later changes to pf are not sent. Because
            // pf itself is the user state, OnPublishContentCompleted can mark this exact object as
            // published.
            PublishService.PublishContentAsync(_authorisationobject.UserID, _authorisationobject.SessionID, ToContent(pf), pf);
        }

        public void UpdatePublish(PublishedFile pf)
        {
            PublishService.UpdateContentAsync(_authorisationobject.UserID, _authorisationobject.SessionID, ToContent(pf), pf);
        }

        public void UnPublish(PublishedFile pf, bool SetPublished)
        {
            // The flag is set on the local file before the update, so the Content that
            // UpdatePublish builds carries the new value.
            pf.Published = SetPublished;
            UpdatePublish(pf);
        }

        public void DeletePublish(PublishedFile pf)
        {
            // Only the web reference identifies the item to delete, so no Content is built.
            PublishService.DeleteContentAsync(_authorisationobject.UserID, _authorisationobject.SessionID, pf.Webreference, pf);
        }

        /// <summary>
        /// Raises UpdateLocalContent for each of the user's items that the service holds.
        /// </summary>
        public void SynchroniseContent()
        {
            try
            {
                // The call is synchronous and blocks the caller until the service answers. Only a
                // SoapException is caught, so other exceptions reach the caller.
                foreach (Content content in PublishService.GetUserContent(_authorisationobject.UserID, _authorisationobject.SessionID))
                {
                    // Each item produces a new PublishedFile, and the event is raised on the
                    // calling thread.
                    if (UpdateLocalContent != null)
                    {
                        UpdateLocalContent(this, ToPublishedFile(content));
                    }
                }
            }
            catch (SoapException e)
            {
                DoAuthorisationException(e);
            }
        }

        public ContentTypeList GetContentTypeList()
        {
            ContentTypeList list = new ContentTypeList();
            // Unlike SynchroniseContent, a SoapException here is not caught and reaches the
            // caller.
            foreach (ContentType ct in PublishService.GetContentTypes())
            {
                list.Add(new LocalContentType(ct.Description, ct.ID, ct.Type));
            }
            return list;
        }

        public ContentRatingList GetContentRatingList()
        {
            ContentRatingList list = new ContentRatingList();
            foreach (ContentRating cr in PublishService.GetContentRatings())
            {
                list.Add(new LocalContentRating(cr.Description, cr.ID));
            }
            return list;
        }

        /// <summary>
        /// A confirmed item is published to the web; its web reference goes out with PublishingComplete.
        /// </summary>
        private void OnPublishContentCompleted(object sender, PublishContentCompletedEventArgs e)
        {
            PublishedFile pf = (PublishedFile)e.UserState;
            // Failed raises OnAuthorisationException for a service fault before PublishingComplete
            // is raised.
            bool success = !Failed(e);
            if (success)
            {
                pf.PublishedtoWeb = true;
                pf.Published = true;
            }
            if (PublishingComplete != null)
            {
                // e.Result is read only on success, because its getter rethrows the stored error.
                // On failure the file's existing reference is reported instead; for example, a
                // file holding Webreference 42 that fails to publish is reported with 42 and
                // false.
                PublishingComplete(this, EventArgs.Empty, pf, success ? e.Result : pf.Webreference, success);
            }
        }

        private void OnUpdateContentCompleted(object sender, UpdateContentCompletedEventArgs e)
        {
            // Unlike publishing, a failed update raises no completion event. Listeners learn of it
            // only through OnAuthorisationException, and only when the error is a service fault.
            if (!Failed(e) && (UpdatingComplete != null))
            {
                UpdatingComplete(this, EventArgs.Empty, (PublishedFile)e.UserState, e.Result);
            }
        }

        private void OnDeleteContentCompleted(object sender, DeleteContentCompletedEventArgs e)
        {
            // A failed delete raises no DeletionComplete, just as a failed update raises no
            // UpdatingComplete.
            if (!Failed(e) && (DeletionComplete != null))
            {
                DeletionComplete(this, EventArgs.Empty, (PublishedFile)e.UserState, e.Result);
            }
        }

        private bool Failed(AsyncCompletedEventArgs e)
        {
            // Any non-null error means failure, but only a SoapException, which carries the
            // service's fault message, is passed to OnAuthorisationException.
            if (e.Error is SoapException)
            {
                DoAuthorisationException((SoapException)e.Error);
            }
            return e.Error != null;
        }

        private void DoAuthorisationException(SoapException e)
        {
            if (OnAuthorisationException != null)
            {
                // Only the fault's message is passed on; the exception itself is not.
                OnAuthorisationException(this, new StringEventArgs(e.Message));
            }
        }

        private static Content ToContent(PublishedFile pf)
        {
            // New ContentType and ContentRating objects are built because the local types differ
            // from the service's. pf.Taglist, pf.ContentType and pf.ContentRating must be
            // non-null, or this throws.
            Content content = new Content();
            content.WebReference = pf.Webreference;
            content.UniqueID = pf.UniqueID;
            content.UserID = pf.UserID;
            content.Username = pf.Username;
            content.LocationID = pf.LocationID;
            content.Type = pf.Type;
            content.Title = pf.Title;
            content.Headline = pf.Headline;
            content.Description = pf.Description;
            content.Tags = pf.Taglist.ToArray();
            content.ContentType = new ContentType();
            content.ContentType.ID = pf.ContentType.ID;
            content.ContentType.Description = pf.ContentType.Description;
            content.ContentType.Type = pf.ContentType.Type;
            content.ContentRating = new ContentRating();
            content.ContentRating.ID = pf.ContentRating.ID;
            content.ContentRating.Description = pf.ContentRating.Description;
            content.Filename = pf.Filename;
            content.FileExtension = pf.Fileextension;
            content.FileSize = pf.Filesize;
            content.CreateDate = pf.CreateDate;
            content.ExpiryDate = pf.ExpiryDate;
            content.Published = pf.Published;
            return content;
        }

        private static PublishedFile ToPublishedFile(Content content)
        {
            PublishedFile pf = new PublishedFile();
            pf.Webreference = content.WebReference;
            pf.UniqueID = content.UniqueID;
            pf.UserID = content.UserID;
            pf.Username = content.Username;
            pf.LocationID = content.LocationID;
            pf.Type = content.Type;
            pf.Title = content.Title;
            pf.Headline = content.Headline;
            pf.Description = content.Description;
            // A null tag array is skipped, so the file keeps an empty tag list. ContentType and
            // ContentRating get no such check.
            if (content.Tags != null)
            {
                pf.Taglist.AddRange(content.Tags);
            }
            pf.ContentType = new LocalContentType(content.ContentType.Description, content.ContentType.ID, content.ContentType.Type);
            pf.ContentRating = new LocalContentRating(content.ContentRating.Description, content.ContentRating.ID);
            pf.Filename = content.Filename;
            pf.Fileextension = content.FileExtension;
            pf.Filesize = content.FileSize;
            pf.CreateDate = content.CreateDate;
            pf.ExpiryDate = content.ExpiryDate;
            pf.Published = content.Published;
            // Every item returned by the service is marked as on the web, whatever its Published
            // flag says.
            pf.PublishedtoWeb = true;
            return pf;
        }
    }
}
