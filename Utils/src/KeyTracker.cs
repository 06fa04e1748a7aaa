/*
 * Watches key presses on a Windows Forms form and calls a subscriber's delegate when recent key
 * activity matches a registered key list, either as keys held down together or as keys pressed and
 * released in order. KeyDown appends a KeyPressData entry to a shared history unless that key is
 * already held, and KeyUp marks the newest held entry for the key as released. Both handlers then
 * run CheckSubscriptions, which also trims the history. The history and the subscription list are
 * each guarded by a lock on the list itself. Key events are ignored until at least one
 * subscription exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Utils
{
    public class KeyTracker
    {
        /// <summary>
        /// One registration: the keys to look for, how to match them, and the delegate to call on a
        /// match.
        /// </summary>
        private struct KeySequenceSubscription
        {
            public List<Keys> keys;
            public MatchType match_type;
            public KeySequenceDetected detection_delegate;
        }

        public delegate void KeySequenceDetected();
        
        private List<KeyPressData> _pressed_keys;
        private List<KeySequenceSubscription> _subscriptions;

        public enum MatchType
        {
            Simultaneous,
            Consecutive
        }
        
        public KeyTracker(Form form)
        {
            _pressed_keys = new List<KeyPressData>();
            _subscriptions = new List<KeySequenceSubscription>();

            // KeyPreview lets the form see key events before its focused child control, so
            // tracking works whichever control has focus.
            form.KeyPreview = true;
            form.KeyDown += new KeyEventHandler(form_KeyDown);
            form.KeyUp += new KeyEventHandler(form_KeyUp);
        }

        /// <summary>
        /// Adds a subscription; an empty sequence is silently ignored. The caller's list is stored
        /// by reference, so changing it later changes what is matched.
        /// </summary>
        public void SubscribeToSequence(List<Keys> sequence, MatchType match_type, KeySequenceDetected function)
        {
            KeySequenceSubscription subscription = new KeySequenceSubscription();

            if (sequence.Count > 0)
            {
                subscription.detection_delegate = function;
                subscription.keys = sequence;
                subscription.match_type = match_type;

                lock (_subscriptions)
                {
                    _subscriptions.Add(subscription);
                }
            }
        }

        private void form_KeyUp(object sender, KeyEventArgs e)
        {
            bool key_found = false;
            if (_subscriptions.Count > 0)
            {
                lock (_pressed_keys)
                {
                    // Searches from the newest entry backwards, so the most recent unreleased
                    // press of this key is the one marked, and stops at the first hit.
                    for (int i = _pressed_keys.Count - 1; !key_found && i >= 0; i--)
                    {
                        if (_pressed_keys[i].key == e.KeyCode && !_pressed_keys[i].has_been_released)
                        {
                            _pressed_keys[i].SetReleaseTime();
                            key_found = true;
                        }
                    }
                }

                // Runs even when no held entry was found, and is what lets a release complete a
                // Consecutive sequence.
                CheckSubscriptions();
            }
        }

        private void form_KeyDown(object sender, KeyEventArgs e)
        {
            bool add_key = true;
            // Before any subscription exists, presses are not recorded at all.
            if (_subscriptions.Count > 0)
            {
                KeyPressData key_data = new KeyPressData(e.KeyCode);

                lock (_pressed_keys)
                {
                    if (_pressed_keys.Count > 0)
                    {
                        KeySearch key_search = new KeySearch(key_data.key);
                        // A held key repeats KeyDown; if the latest entry the KeySearch predicate
                        // accepts is still unreleased, the event counts as a repeat and is neither
                        // recorded nor checked.
                        KeyPressData last_key_of_same_type = _pressed_keys.FindLast(key_search.IsSameKey);
                        if (last_key_of_same_type != null && !last_key_of_same_type.has_been_released)
                        {
                            add_key = false;
                        }
                    }

                    if (add_key)
                    {
                        _pressed_keys.Add(key_data);
                    }
                }

                if (add_key)
                {
                    CheckSubscriptions();
                }
            }
        }

        /// <summary>
        /// Tests every subscription against the key history and calls the delegate of each one that
        /// matches. Delegates run on the event thread while the subscription lock is held.
        /// </summary>
        private void CheckSubscriptions()
        {
            List<KeyPressData> key_list;
            bool match;
            int max_key_size = 0;

            if (_subscriptions.Count > 0)
            {
                lock (_subscriptions)
                {
                    for (int i = 0; i < _subscriptions.Count; i++)
                    {
                        match = false;
                        // The longest subscription decides how much history the trim at the end
                        // must keep.
                        max_key_size = Math.Max(max_key_size, _subscriptions[i].keys.Count);
                        // Skips subscriptions longer than the history; for Consecutive this also
                        // guarantees key_list below has at least keys.Count entries.
                        if (_subscriptions[i].keys.Count <= _pressed_keys.Count)
                        {
                            switch(_subscriptions[i].match_type)
                            {
                                case MatchType.Simultaneous:
                                {
                                    // Works on a copy, so entries can be removed while matching
                                    // without touching the shared history.
                                    lock (_pressed_keys)
                                    {
                                        key_list = new List<KeyPressData>(_pressed_keys);
                                    }

                                    for (int j = 0; j < key_list.Count; )
                                    {
                                        if (key_list[j].has_been_released)
                                        {
                                            key_list.RemoveAt(j);
                                        }
                                        else
                                        {
                                            j++;
                                        }
                                    }

                                    // Each subscribed key must claim its own held entry, which is
                                    // removed once found, so a duplicated key needs that many held
                                    // entries. Extra held keys do not block a match: held Shift,
                                    // Ctrl, S matches [Ctrl, S].
                                    match = key_list.Count >= _subscriptions[i].keys.Count;

                                    for (int j = 0; match && j < _subscriptions[i].keys.Count; j++)
                                    {
                                        KeySearch key_search = new KeySearch(_subscriptions[i].keys[j]);
                                        int index = key_list.FindIndex(key_search.IsSameKey);
                                        if (index < 0)
                                        {
                                            match = false;
                                        }
                                        else
                                        {
                                            key_list.RemoveAt(index);
                                        }
                                    }
                                    break;
                                }
                                case MatchType.Consecutive:
                                {
                                    lock (_pressed_keys)    
                                    {
                                        // Takes the last N entries, N being the subscription
                                        // length. Example: history A, B, C with subscription [B,
                                        // C] gives first_index 3 - 2 = 1 and key_list B, C.
                                        int first_index = Math.Max(0, _pressed_keys.Count - _subscriptions[i].keys.Count);
                                        key_list = _pressed_keys.Skip(first_index).ToList();
                                    }

                                    // Every one of those entries must already be released, so the
                                    // match fires on the KeyUp of the final key.
                                    match = true;
                                    for (int j = 0; match && j < key_list.Count; j++)
                                    {
                                        match = key_list[j].has_been_released;
                                    }

                                    for (int j = 0; match && j < _subscriptions[i].keys.Count; j++)
                                    {
                                        match = _subscriptions[i].keys[j] == key_list[j].key;
                                    }
                                    
                                    break;
                                }
                                default:
                                    throw(new Exception("Unknown MathType"));
                            }

                            if (match)
                            {
                                _subscriptions[i].detection_delegate();
                            }
                        }
                    }
                }

                RemoveOlderKeyData(max_key_size);
            }
        }

        /// <summary>
        /// Drops released entries from the front until the history is no longer than max_queue_len.
        /// It stops at the first entry still held, so the history can exceed the limit while keys
        /// are down. Example: limit 2 with A, B, C all released removes A only.
        /// </summary>
        private void RemoveOlderKeyData(int max_queue_len)
        {
            if (max_queue_len >= 0)
            {
                lock (_pressed_keys)
                {
                    while (_pressed_keys.Count > max_queue_len && _pressed_keys[0].has_been_released)
                    {
                        _pressed_keys.RemoveAt(0);
                    }
                }
            }
        }
    }
}
