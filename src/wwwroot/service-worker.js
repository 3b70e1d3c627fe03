// A plain service worker: it caches nothing. A newer copy waits until the app asks it to take over.
self.addEventListener('message', event => {
    if (event.data === 'skipWaiting') self.skipWaiting();
});
self.addEventListener('fetch', () => { });
