/*
 * Starts a file drag from the selected thumbnails. BeginDrag arms the handler, and the next
 * HandleMouseMove with the left button pressed gathers the selected items' file paths into a
 * FileDrop data object and runs the blocking WPF drag loop, during which IsDragging reports true.
 * If the drop target answers with Move, the same selected items are deleted from the thumbnail
 * control and the method returns true.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using ImageGear.WPF;

namespace App.Imaging.Conversion
{
    internal sealed class ThumbnailDragHandler
    {
        private bool dragPending;
        private bool isDragging;

        public ThumbnailDragHandler()
        {
        }

        public bool IsDragging()
        {
            return isDragging;
        }

        public void BeginDrag()
        {
            dragPending = true;
        }

        private IDataObject CreateDataObject(bool isMove, ObservableCollection<ImGearThumbnailItem> items)
        {
            // Counts the qualifying items first so the path array is sized exactly. The fill loop
            // below applies the identical filter, so every slot gets filled.
            int count = 0;

            foreach (ImGearThumbnailItem item in items)
            {
                if (item != null && item.Selected && item.Source != null && item.Source.File != null)
                {
                    count += 1;
                }
            }

            {
                string[] paths = new string[count];
                {
                    int pathIndex = 0;

                    foreach (ImGearThumbnailItem item in items)
                    {
                        if (item != null && item.Selected && item.Source != null && item.Source.File != null)
                        {
                            paths[pathIndex++] = item.Source.File.Path;
                        }
                    }

                    {
                        IDataObject data;
                        MemoryStream effectStream;
                        byte[] effectBytes;

                        if (paths != null && paths.Length > 0)
                        {
                            data = new DataObject(DataFormats.FileDrop, paths);
                            effectStream = new MemoryStream(4);
                            effectBytes = new byte[4] { (byte)(isMove ? 2 : 5), 0, 0, 0 };
                            effectStream.Write(effectBytes, 0, effectBytes.Length);
                            return data;
                        }
                        else
                        {
                            // If no selected item has a file, no data object is made and the
                            // caller starts no drag.
                            return null;
                        }
                    }
                }
            }
        }

        public bool HandleMouseMove(ImGearThumbnailCtl thumbnailCtl, ObservableCollection<ImGearThumbnailItem> items, MouseEventArgs e)
        {
            if (dragPending)
            {
                // If the button is up, dragPending stays set, so a later move with the button down
                // can still start the drag.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    IDataObject data;

                    // Cleared before the drag so that one BeginDrag starts at most one drag.
                    dragPending = false;
                    data = CreateDataObject(false, items);
                    if (data != null)
                    {
                        DragDropEffects effect;

                        isDragging = true;
                        // DoDragDrop returns only once the drop finishes or is cancelled, so
                        // isDragging is true for exactly that span. The drop target chooses
                        // between copy and move.
                        effect = DragDrop.DoDragDrop(thumbnailCtl, data, DragDropEffects.Copy | DragDropEffects.Move);
                        isDragging = false;
                        if (effect == DragDropEffects.Move)
                        {
                            ArrayList movedItems = new ArrayList();
                            int index, deleteIndex;

                            // Collection goes from the end so items are gathered before any
                            // deletion changes the indexes. This pass uses the same filter as the
                            // paths, so only the dragged items are removed.
                            for (index = items.Count - 1; index >= 0; index--)
                            {
                                ImGearThumbnailItem item = items[index];

                                if (item != null && item.Selected && item.Source != null && item.Source.File != null)
                                {
                                    movedItems.Add(item);
                                }
                            }
                            for (deleteIndex = 0; deleteIndex < movedItems.Count; deleteIndex++)
                            {
                                thumbnailCtl.DeleteItem((ImGearThumbnailItem)movedItems[deleteIndex]);
                            }

                            // Returns true only when items were moved and removed; every other
                            // path returns false.
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
